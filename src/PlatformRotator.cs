/*
 * Spins its object about its own Z axis while isRotate is on. While isEarthquake is on, it shakes
 * the object's position each frame around the point where it stood at Awake.
 */
using UnityEngine;

public class PlatformRotator : MonoBehaviour
{
    public static PlatformRotator instance = null;

    [HideInInspector]
    public bool isRotate;
    [HideInInspector]
    public float rotationSpeed = 1f;
    [HideInInspector]
    public bool isEarthquake;
    [HideInInspector]
    public float earthquakeResistence = 100f; //the higher, the weaker the shake

    private Vector3 restPosition;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        restPosition = transform.position;
    }

    void Update()
    {
        if (isRotate)
        {
            transform.Rotate(0, 0, rotationSpeed * Time.deltaTime);
        }
        // Each frame draws a new x and y in -1..1 and divides them by earthquakeResistence, giving
        // at most 0.01 per axis at 100. With the quake off, the offset is zero and the object sits
        // at rest.
        Vector3 shake = isEarthquake ? new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0) * (1f / earthquakeResistence) : Vector3.zero;
        transform.position = restPosition + shake;
    }
}
