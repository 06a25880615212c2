/*
 * Moves the ball across three lanes and up and down under its own gravity, landing on the tops of
 * PlatformCreator's present platforms. It reads swipes or tilt, depending on PlayerSave's jump and
 * down settings, and collects orbs it touches. It only updates while rolling is set by Forward and
 * LevelManager is in the playing state. Falling below fallLimit hands the run to
 * LevelManager.EndGame.
 */
using UnityEngine;

public class BallBehaviour : MonoBehaviour
{
    /// <summary>
    /// Only the first ball to wake becomes the instance.
    /// </summary>
    public static BallBehaviour instance = null;

    [SerializeField]
    private float laneWidth = 1.5f;
    [SerializeField]
    private float radius = 0.25f;
    [SerializeField]
    private float stepTolerance = 0.1f;
    [SerializeField]
    private float slideSpeed = 10f;
    [SerializeField]
    private float jumpSpeed = 6f;
    [SerializeField]
    private float downSpeed = 10f;
    [SerializeField]
    private float gravity = 20f;
    [SerializeField]
    private float fallLimit = -3f;
    [SerializeField]
    private float rollSpeed = 360f;
    [SerializeField]
    private float swipeLength = 50f;
    [SerializeField]
    private float tiltThreshold = 0.4f;
    [SerializeField]
    private int superValue = 5;
    [SerializeField]
    private int ultraValue = 10;

    /// <summary>
    /// Captured in Awake, so ResetPosition returns the ball to where the scene placed it.
    /// </summary>
    private Vector3 startPosition;
    /// <summary>
    /// Lane 0..2 maps to target x = (lane - 1) * laneWidth, which is -1.5, 0 or 1.5 with the
    /// default width.
    /// </summary>
    private int lane = 1;
    private float verticalSpeed;
    private bool rolling;
    private bool grounded;
    private Vector2 touchStart;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        startPosition = transform.position;
    }

    /// <summary>
    /// Also clears rolling, so the ball stays still until Forward is called again.
    /// </summary>
    public void ResetPosition()
    {
        transform.position = startPosition;
        lane = 1;
        verticalSpeed = 0;
        rolling = false;
    }

    public void Forward()
    {
        rolling = true;
    }

    void Update()
    {
        // With the ball frozen, controls are not read either, so swipes made outside play are
        // ignored here.
        if (!rolling || LevelManager.instance.state != LevelManager.States.playing)
        {
            return;
        }

        ReadControls();

        Vector3 position = transform.position;
        // At slideSpeed 10, moving one lane (1.5 units) takes 0.15 s.
        position.x = Mathf.MoveTowards(position.x, (lane - 1) * laneWidth, slideSpeed * Time.deltaTime);
        // Tops up to stepTolerance above the ball's bottom still count as ground, so the ball
        // steps onto them; higher tops are ignored as ground.
        float ground = GroundUnder(position.x, position.y - radius + stepTolerance);

        verticalSpeed -= gravity * Time.deltaTime;
        position.y += verticalSpeed * Time.deltaTime;
        // When no platform is under the ball, ground is negative infinity, so grounded stays false
        // and the ball falls.
        grounded = position.y - radius <= ground;
        if (grounded)
        {
            position.y = ground + radius;
            verticalSpeed = 0;
        }
        transform.position = position;
        transform.Rotate(rollSpeed * Time.deltaTime, 0, 0);

        // Clearing rolling first means EndGame is started once, since later frames return early.
        if (position.y < fallLimit)
        {
            rolling = false;
            StartCoroutine(LevelManager.instance.EndGame());
        }
    }

    //Top of the highest platform under the ball that is not above maxTop
    private float GroundUnder(float x, float maxTop)
    {
        // Stays negative infinity when nothing qualifies, which the caller reads as no ground.
        float ground = float.NegativeInfinity;
        foreach (GameObject p in PlatformCreator.instance.presentPlatforms)
        {
            Vector3 size = p.GetComponent<Collider>().size;
            Vector3 position = p.transform.position;
            float top = position.y + size.y / 2;
            // The ball must lie within the platform's footprint in both x and z; among the
            // platforms that qualify, the highest top wins.
            if (Mathf.Abs(position.x - x) <= size.x / 2 && Mathf.Abs(position.z - transform.position.z) <= size.z / 2 && top <= maxTop && top > ground)
            {
                ground = top;
            }
        }
        return ground;
    }

    private void ReadControls()
    {
        PlayerSave playerSave = PlayerSave.instance;
        foreach (Touch touch in Input.touches)
        {
            if (touch.phase == TouchPhase.Began)
            {
                touchStart = touch.position;
            }
            // A swipe is measured from the last Began position, and it counts only on Ended and
            // only if it is at least swipeLength long (50 by default).
            Vector2 swipe = touch.position - touchStart;
            if (touch.phase != TouchPhase.Ended || swipe.magnitude < swipeLength)
            {
                continue;
            }

            // A mostly sideways swipe changes lane, clamped so lane stays in 0..2; vertical swipes
            // act only when the matching setting is 1.
            if (Mathf.Abs(swipe.x) > Mathf.Abs(swipe.y))
            {
                lane = Mathf.Clamp(lane + (swipe.x > 0 ? 1 : -1), 0, 2);
            }
            else if (swipe.y > 0 && playerSave.GetJump() == 1)
            {
                Jump();
            }
            else if (swipe.y < 0 && playerSave.GetDown() == 1)
            {
                Down();
            }
        }

        //Tilt (gyro setting 0): tilting up jumps, tilting down goes down
        if (playerSave.GetJump() == 0 && Input.acceleration.y > tiltThreshold)
        {
            // Tilt is checked every frame while it is held, but Jump only acts when grounded, so
            // holding it makes repeated jumps after each landing.
            Jump();
        }
        if (playerSave.GetDown() == 0 && Input.acceleration.y < -tiltThreshold)
        {
            Down();
        }
    }

    private void Jump()
    {
        if (grounded)
        {
            // With jumpSpeed 6 and gravity 20, the ball rises for 0.3 s to a peak 0.9 units above
            // where it left.
            verticalSpeed = jumpSpeed;
        }
    }

    private void Down()
    {
        if (!grounded)
        {
            // Down only acts in the air and replaces any upward speed with a fast drop.
            verticalSpeed = -downSpeed;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        PlatformBehaviour orb = other.GetComponent<PlatformBehaviour>();
        // Only PlatformBehaviour objects marked collectable count, and only during play.
        if (orb == null || !orb.isCollectable || LevelManager.instance.state != LevelManager.States.playing)
        {
            return;
        }

        MusicManager musicManager = MusicManager.instance;
        if (other.tag == "CollectableUltra")
        {
            LevelManager.instance.collected += ultraValue;
            musicManager.PlayCollectableUltraSound();
        }
        else if (other.tag == "CollectableSuper")
        {
            LevelManager.instance.collected += superValue;
            musicManager.PlayCollectableSuperSound();
        }
        else
        {
            // A plain orb is worth 1, and its sound is deferred to the next beat instead of
            // playing at once.
            LevelManager.instance.collected++;
            musicManager.SetCollectableSoundReady();
        }
        // Destroying the orb stops it from being counted again.
        Destroy(other.gameObject);
    }
}
