/*
 * Builds and scrolls an endless track of platform rows and collectable orbs. Each frame Update
 * slides the moving platforms from side to side and destroys orbs that have gone behind backZ. It
 * also adds rows rowLength apart until the newest row is within one row of farZ. BuildRow shapes
 * each row from rolls against the chance fields and the safety flags. BuildStage fills the range
 * from backZ to farZ and turns on per-frame building, while DropPlatforms turns it off and then
 * either clears the track or sinks it and builds it again. The fields lane, actualShift and
 * lastShifted carry the path from one row to the next.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlatformCreator : MonoBehaviour
{
    public static PlatformCreator instance = null;

    [HideInInspector]
    public List<GameObject> presentPlatforms = new List<GameObject>();
    [HideInInspector]
    public bool levelChange;

    //Chances of each new row, read as N in 10000
    [HideInInspector]
    public int chance_laneChange, chance_shiftChange, chance_empty, chance_moving, chance_collectable, chance_collectablePlus;
    /// <summary>
    /// safeChange_both blocks a height change on a row whose lane changed, and safeChange_shift
    /// blocks an empty row on a height change or on the row after one. safeChange_lane keeps a
    /// platform on the old lane, and partialShift puts the side platforms at the previous height.
    /// </summary>
    [HideInInspector]
    public bool safeChange_lane, safeChange_shift, safeChange_both, partialShift;

    [SerializeField]
    private GameObject platform;
    [SerializeField]
    private GameObject collectable;
    [SerializeField]
    private GameObject collectableSuper;
    [SerializeField]
    private GameObject collectableUltra;

    [SerializeField]
    private float rowLength = 2f;
    [SerializeField]
    private float laneWidth = 1.5f;
    [SerializeField]
    private float shiftHeight = 0.5f;
    [SerializeField]
    private int maxShift = 2;
    [SerializeField]
    private float backZ = -6f; //rows start behind the ball, orbs are gone past it
    [SerializeField]
    private float farZ = 40f;
    [SerializeField]
    private float movingSpeed = 1.5f;
    [SerializeField]
    private float dropSpeed = 6f;
    [SerializeField]
    private float dropTime = 1f;

    private List<GameObject> orbs = new List<GameObject>();
    private LevelManager levelManager;
    /// <summary>
    /// Lanes are 0, 1 and 2, and lane 1 is the middle one at x = 0.
    /// </summary>
    private int lane = 1; //the path's lane
    /// <summary>
    /// The path's height step, kept within -maxShift..maxShift; a row stands at y = shift *
    /// shiftHeight.
    /// </summary>
    private int actualShift;
    /// <summary>
    /// Whether the previous row changed height, so that safeChange_shift also spares the row after
    /// a change.
    /// </summary>
    private bool lastShifted;
    /// <summary>
    /// The z of the newest row. Update moves it back at the platform speed, so it keeps matching
    /// that row as the row scrolls.
    /// </summary>
    private float lastRowZ;
    /// <summary>
    /// Turns per-frame row building on or off. It is false from DropPlatforms until the next
    /// BuildStage has laid its rows.
    /// </summary>
    private bool built;
    /// <summary>
    /// Each is set the first time that kind of orb is built, so its tutorial is asked for only
    /// once.
    /// </summary>
    private bool superBuilt, ultraBuilt;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    void Start()
    {
        levelManager = LevelManager.instance;
    }

    void Update()
    {
        // While paused, nothing moves, lastRowZ stays put and no rows are added.
        if (levelManager.state == LevelManager.States.pause)
        {
            return;
        }

        //The rows move back with the platforms (PlatformBehaviour)
        lastRowZ -= PlatformBehaviour.speed * PlatformBehaviour.acceleration * Time.deltaTime;

        foreach (GameObject p in presentPlatforms)
        {
            PlatformBehaviour behaviour = p.GetComponent<PlatformBehaviour>();
            if (behaviour.direction != 0)
            {
                Vector3 position = p.transform.position;
                position.x += behaviour.direction * movingSpeed * Time.deltaTime;
                // The product reaches laneWidth once the platform gets to the outer lane on its
                // side of travel, for example x = 1.5 while moving at +1. The direction then
                // flips, but x is kept, so it can pass laneWidth by one step (0.05 with the
                // defaults at 30 frames a second).
                if (position.x * behaviour.direction >= laneWidth)
                {
                    behaviour.direction = -behaviour.direction;
                }
                p.transform.position = position;
                // x / laneWidth rounds to -1, 0 or 1, and adding 1 gives the lane. For example, x
                // = 0.8 gives 0.53, which rounds to 1, so lane 2. The clamp keeps an overshoot
                // past an outer lane at 0 or 2.
                behaviour.lane = (PlatformBehaviour.Lanes)Mathf.Clamp((int)System.Math.Round(position.x / laneWidth) + 1, 0, 2);
            }
        }

        // Orbs destroyed elsewhere compare equal to null under Unity's rules, so they are dropped
        // before the z check reads their transforms.
        orbs.RemoveAll(o => o == null);
        // Loops over a copy because orbs are removed from the list inside the loop.
        foreach (GameObject orb in orbs.ToArray())
        {
            if (orb.transform.position.z < backZ)
            {
                orbs.Remove(orb);
                Destroy(orb);
            }
        }

        // With the defaults, a row is added at lastRowZ + 2 whenever lastRowZ falls below 38. The
        // loop repeats until the gap is filled.
        while (built && lastRowZ < farZ - rowLength)
        {
            BuildRow(lastRowZ + rowLength);
        }
    }

    public IEnumerator BuildStage(bool rebuild)
    {
        ResetActualShift();
        lane = 1;
        // With the defaults, this lays rows at z = -4, -2 ... 40, which is 23 rows, and leaves
        // lastRowZ at 40.
        for (float z = backZ + rowLength; z <= farZ; z += rowLength)
        {
            BuildRow(z);
        }
        built = true;
        yield return null;

        //The first build ends the splash
        if (!rebuild)
        {
            levelManager.state = LevelManager.States.menu;
            ButtonBehaviour.state = ButtonBehaviour.States.main;
            Fader.instance.LoadMain();
        }
    }

    public void DropPlatforms(bool rebuild)
    {
        // Turning off building first keeps Update from adding rows while the old ones drop or are
        // cleared.
        built = false;
        if (rebuild)
        {
            StartCoroutine(DropAndRebuild());
        }
        else
        {
            ClearPlatforms();
        }
    }

    public void ResetActualShift()
    {
        actualShift = 0;
        lastShifted = false;
    }

    IEnumerator DropAndRebuild()
    {
        // Each platform sinks dropSpeed units a second for dropTime seconds, 6 units with the
        // defaults; orbs stay where they are until ClearPlatforms.
        for (float t = 0; t < dropTime; t += Time.deltaTime)
        {
            foreach (GameObject p in presentPlatforms)
            {
                p.transform.Translate(new Vector3(0, -dropSpeed * Time.deltaTime, 0));
            }
            yield return null;
        }
        ClearPlatforms();
        // Passing true keeps the rebuild from ending the splash a second time.
        StartCoroutine(BuildStage(true));
    }

    private void ClearPlatforms()
    {
        foreach (GameObject p in presentPlatforms)
        {
            Destroy(p);
        }
        foreach (GameObject orb in orbs)
        {
            Destroy(orb);
        }
        presentPlatforms.Clear();
        orbs.Clear();
    }

    private bool Roll(int chance)
    {
        // The int Random.Range leaves out its upper bound, so 2500 passes 25% of the time, 0 never
        // passes and 10000 or more always passes.
        return Random.Range(0, 10000) < chance;
    }

    private void BuildRow(float z)
    {
        lastRowZ = z;

        //Out of a run the track stays plain, so a run starts on safe rows
        if (levelManager.state != LevelManager.States.playing)
        {
            lane = 1;
            ResetActualShift();
            BuildPlatform(lane, z, 0, 0);
            return;
        }

        int oldLane = lane;
        int oldShift = actualShift;

        bool laneChanged = Roll(chance_laneChange);
        if (laneChanged)
        {
            // From a side lane, the path goes back to the middle; from the middle, Random.Range(0,
            // 2) * 2 picks lane 0 or lane 2 with equal odds.
            lane = lane != 1 ? 1 : Random.Range(0, 2) * 2;
        }

        // A height change moves the path one step up or down. At ±maxShift the clamp can leave the
        // height unchanged, and then shifted stays false.
        if (Roll(chance_shiftChange) && !(safeChange_both && laneChanged))
        {
            actualShift = Mathf.Clamp(actualShift + (Random.Range(0, 2) == 0 ? -1 : 1), -maxShift, maxShift);
        }
        bool shifted = actualShift != oldShift;
        // The height for the extra platforms on other lanes in this row; with partialShift they
        // stay at the previous row's height.
        int sideShift = partialShift ? oldShift : actualShift;

        // An empty row leaves out the path platform and its orb.
        bool empty = Roll(chance_empty) && !(safeChange_shift && (shifted || lastShifted));
        // This is set after the empty check, so that check still sees the previous row.
        lastShifted = shifted;

        if (!empty)
        {
            BuildPlatform(lane, z, actualShift, 0);
            if (Roll(chance_collectable))
            {
                BuildOrb(lane, z, actualShift);
            }
        }

        //The old lane stays one row longer so the ball can follow
        if (laneChanged && safeChange_lane)
        {
            BuildPlatform(oldLane, z, sideShift, 0);
        }

        if (Roll(chance_moving))
        {
            // The moving platform starts on an outer lane, lane 2 when the path is in lane 0 and
            // otherwise lane 0, and it starts moving toward the middle.
            int movingLane = lane == 0 ? 2 : 0;
            BuildPlatform(movingLane, z, sideShift, movingLane == 0 ? 1 : -1);
        }
    }

    private void BuildPlatform(int platformLane, float z, int shift, int direction)
    {
        // Lanes 0, 1 and 2 sit at x = -laneWidth, 0 and laneWidth; with the defaults, shift 2
        // gives y = 1.
        GameObject p = Instantiate(platform, new Vector3((platformLane - 1) * laneWidth, shift * shiftHeight, z), Quaternion.identity);
        PlatformBehaviour behaviour = p.GetComponent<PlatformBehaviour>();
        behaviour.lane = (PlatformBehaviour.Lanes)platformLane;
        behaviour.direction = direction;
        presentPlatforms.Add(p);
    }

    private void BuildOrb(int orbLane, float z, int shift)
    {
        GameObject prefab = collectable;
        // There are two rolls: passing the first gives a super orb and passing both gives an ultra
        // orb. So a chance of 1000 makes an orb ultra 1% of the time and super 9% of the time.
        if (Roll(chance_collectablePlus))
        {
            prefab = Roll(chance_collectablePlus) ? collectableUltra : collectableSuper;
        }

        if (prefab == collectableSuper && !superBuilt)
        {
            superBuilt = true;
            TutorialManager.instance.ShowSuperOrbs();
        }
        if (prefab == collectableUltra && !ultraBuilt)
        {
            ultraBuilt = true;
            TutorialManager.instance.ShowUltraOrbs();
        }

        // Orbs sit 0.5 above their row's height. Unlike platforms, they are kept in orbs, which
        // lets Update destroy them once they are behind backZ.
        orbs.Add(Instantiate(prefab, new Vector3((orbLane - 1) * laneWidth, shift * shiftHeight + 0.5f, z), Quaternion.identity));
    }
}
