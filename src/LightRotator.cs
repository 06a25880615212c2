/*
 * Turns its object about its own Y axis at speed degrees per second.
 */
using UnityEngine;

public class LightRotator : MonoBehaviour
{
    [HideInInspector]
    public float speed; //degrees a second

    void Update()
    {
        transform.Rotate(0, speed * Time.deltaTime, 0);
    }
}
