/*
 * Moves each platform backward every frame at a speed shared by all platforms, pausing while the
 * level is paused, and destroys ordinary platforms that enter a trigger tagged Destroyer.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlatformBehaviour : MonoBehaviour
{
    public static float speed = 5f;

    public static float acceleration = 1f;
    public static float finalSpeed;

    [SerializeField]
    private bool isCreator;
    public bool isCollectable;

    private LevelManager levelManager;
    private PlatformCreator platformCreator;

    public enum Lanes { left, middle, right }
    [HideInInspector]
    public Lanes lane;

    [HideInInspector]
    public int direction;

    void Start ()
    {
        platformCreator = PlatformCreator.instance;
        levelManager = LevelManager.instance;
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Example: speed 5 and acceleration 1.5 give 7.5 units per second; the product is
        // refreshed even while paused.
        finalSpeed = speed * acceleration;
        if(levelManager.state != LevelManager.States.pause)
        {
            transform.Translate(Vector3.back * finalSpeed * Time.deltaTime);
        }
        
    }

    void OnTriggerEnter(Collider other)
    {
        if (!isCreator && !isCollectable && other.tag == "Destroyer")
        {
            // Removing the entry before Destroy keeps the creator's list free of destroyed
            // objects.
            platformCreator.presentPlatforms.Remove(this.gameObject);
            Destroy(this.gameObject);
        }
    }
}
