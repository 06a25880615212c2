/*
 * Lifts a background object above the place it started, using a bounce mode and height that are
 * static and so shared by every background object. In equalizer mode each object keeps its own
 * random phase. In the delayed modes the phase comes from the object's rest position, so the
 * bounce travels across the row.
 */
using UnityEngine;

public class BackgroundBehaviour : MonoBehaviour
{
    public enum BounceMode { none, equalizer, x_delayed, xz_delayed }
    public static BounceMode bounceMode = BounceMode.none;
    public static float bounceFactor = 1f;

    [SerializeField]
    private float bounceRate = 4f;
    [SerializeField]
    private float delay = 0.2f; //per unit of x (and z) in the delayed modes

    private Vector3 restPosition;
    private float phase;

    void Start()
    {
        restPosition = transform.position;
        // The random phase is used only in equalizer mode, because the delayed modes replace it
        // with a position-based offset.
        phase = Random.Range(0f, 6.28f);
    }

    void Update()
    {
        float offset = phase;
        if (bounceMode == BounceMode.x_delayed)
        {
            // For example, with x = 2 and delay 0.2 the offset is 0.4 radians, so objects further
            // along x peak later.
            offset = restPosition.x * delay;
        }
        else if (bounceMode == BounceMode.xz_delayed)
        {
            offset = (restPosition.x + restPosition.z) * delay;
        }
        // The absolute sine stays in 0..1, so the height runs from 0 to bounceFactor and never
        // goes below the rest position.
        float bounce = bounceMode == BounceMode.none ? 0 : bounceFactor * Mathf.Abs(Mathf.Sin(Time.time * bounceRate - offset));
        transform.position = restPosition + new Vector3(0, bounce, 0);
    }
}
