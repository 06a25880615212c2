/*
 * Holds the collect sound back until the next Koreographer event with this ID. SetCollectReady
 * raises a flag, and PlayOnBeat plays the sound once and clears the flag. Several orbs collected
 * between two beats therefore give a single sound.
 */
using UnityEngine;
using SonicBloom.Koreo;

public class CollectibleEventListener : MonoBehaviour
{
    [EventID]
    public string eventID;

    private bool collectReady;

    void Start()
    {
        // Registration happens in Start, so eventID must be set before then, as the scene builder
        // does.
        Koreographer.Instance.RegisterForEvents(eventID, PlayOnBeat);
    }

    void OnDestroy()
    {
        // Unregistering on destroy stops beats from calling a destroyed listener.
        if (Koreographer.Instance != null)
        {
            Koreographer.Instance.UnregisterForAllEvents(this);
        }
    }

    //The collect sound waits for the next beat
    public void SetCollectReady()
    {
        collectReady = true;
    }

    private void PlayOnBeat(KoreographyEvent evt)
    {
        if (collectReady)
        {
            collectReady = false;
            MusicManager.instance.PlayCollectableSound();
        }
    }
}
