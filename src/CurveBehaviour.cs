/*
 * Eases the world's bend vector toward the current level config's bend each frame. With ping-pong
 * on, it swaps between two configs every pingPongRate seconds. Other code reads curve to bend the
 * world.
 */
using UnityEngine;

public class CurveBehaviour : MonoBehaviour
{
    public static CurveBehaviour instance = null;

    [HideInInspector]
    public float transitionSpeed = 0.5f;
    [HideInInspector]
    public float pingPongRate = 20f;

    [SerializeField]
    private Vector3[] configs; //the world's bend of each level config

    [HideInInspector]
    public Vector3 curve; //the bend now

    private int config;
    private int pingPongConfig = -1;
    private float pingPongTime;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void ChangeConfig(int newConfig)
    {
        config = newConfig;
        // A value of -1 turns ping-pong off.
        pingPongConfig = -1;
    }

    public void ChangeConfigWithPingPong(int newConfig, int otherConfig)
    {
        config = newConfig;
        pingPongConfig = otherConfig;
        // The swap timer restarts, so the first swap comes a full pingPongRate after the change.
        pingPongTime = 0;
    }

    void Update()
    {
        if (pingPongConfig >= 0)
        {
            pingPongTime += Time.deltaTime;
            // With the default 20 s, the current and other configs change places every 20 s of
            // play.
            if (pingPongTime >= pingPongRate)
            {
                pingPongTime = 0;
                int swap = config;
                config = pingPongConfig;
                pingPongConfig = swap;
            }
        }
        // The blend factor is 0.5 × frame time, so each 1/30 s frame closes about 1.7% of the
        // remaining gap; curve comes closer to the target but never exactly reaches it.
        curve = Vector3.Lerp(curve, configs[config], transitionSpeed * Time.deltaTime);
    }
}
