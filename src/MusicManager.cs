/*
 * Plays layered music tracks and one-shot sound effects for the scene. Every track in audioSource
 * starts in Start and is afterwards only muted or unmuted: PerformClipChange records a target
 * layer and sets a pending flag, and the next Koreographer event with eventID applies it through
 * Change, while PerformInstantClipChange and UpdateMusicSettings mute at once. The musicOn flag
 * gates the tracks and fxOn gates the effects, and gameSettings is assigned only in Start, so the
 * public methods rely on Start having run.
 */
using UnityEngine;
using SonicBloom.Koreo;




public class MusicManager : MonoBehaviour {

    //Singleton (1 in the scene => Access from anywhere)
    public static MusicManager instance = null; //here we create a public variable so we can access (read or write) this script from anywhere (means from any other script)

    private GameSettings gameSettings;

    [EventID]
    public string eventID;

    [SerializeField]
    private GameObject menuSound;

    [SerializeField]
    private AudioSource[] audioSource;

    [SerializeField]
    private AudioSource collectableSource;

    [SerializeField]
    private AudioSource collectableSuperSource;

    [SerializeField]
    private AudioSource collectableUltraSource;

    [SerializeField]
    private AudioSource grantedBenjisSource;

    [SerializeField]
    private AudioSource notEnoughBenjisClip;

    /// <summary>
    /// Highest track index to leave audible; -1 means no layer is chosen, so every track the loops
    /// cover is muted.
    /// </summary>
    private int actualClip = -1;

    /// <summary>
    /// Set by PerformClipChange and cleared by Change once applied; while music is off it stays
    /// set, so the change lands on the first event after music returns.
    /// </summary>
    private bool changeClip ;

    CollectibleEventListener collecter;

    void Awake()
    {
        // Only the first instance to wake becomes the global one; later copies keep running but
        // are not reachable through instance.
        if (instance == null)
        {
            instance = this;
        }
    }

    void Start ()
    {
        collecter = GetComponent<CollectibleEventListener>();
        // Change runs each time Koreographer reports an event for eventID; OnDestroy removes the
        // registration.
        Koreographer.Instance.RegisterForEvents(eventID, Change);

        gameSettings = GameSettings.instance;

        // All tracks start in the same frame, so a track unmuted later plays at the same position
        // as the others.
        foreach (AudioSource source in audioSource)
        {
            source.Play(); //when we play audio source at Start, then we just need to mute and unmute it
        }
    }

    void OnDestroy()
    {
        if (Koreographer.Instance != null)
        {
            Koreographer.Instance.UnregisterForAllEvents(this);
        }
    }

    private void Change(KoreographyEvent evt)
    {
        if(gameSettings.musicOn)
        {
            if (changeClip)
            {
                // Unmutes indices 0 to actualClip and mutes the rest; the loop stops before the
                // final array element. Example: actualClip 2 leaves 0, 1 and 2 audible and mutes 3
                // onward.
                for (int i = 0; i < audioSource.Length - 1; i++)
                {
                    if (i <= actualClip)
                    {
                        audioSource[i].mute = false;
                    }
                    else
                    {
                        audioSource[i].mute = true;
                    }
                }
                //Jingle
                audioSource[10].mute = false;
                // Clearing the flag makes later events leave the tracks alone until the next
                // PerformClipChange.
                changeClip = false;
            }
        }
    }

    public void PerformClipChange(int levelID) //Levelmanager on enable + 1
    {
        changeClip = true;
        actualClip = levelID;
    }

    /// <summary>
    /// Applies the same layer muting right away instead of waiting for an event; it does not store
    /// levelID in actualClip and leaves index 10 as it is.
    /// </summary>
    public void PerformInstantClipChange(int levelID) //Levelmanager on enable + 1
    {
        if (gameSettings.musicOn)
        {
            for (int i = 0; i < audioSource.Length - 1; i++)
            {
                if (i <= levelID)
                {
                    audioSource[i].mute = false;
                }
                else
                {
                    audioSource[i].mute = true;
                }
            }
        }
    }

    public void SetCollectableSoundReady()
    {
        if (gameSettings.fxOn)
        {
            collecter.SetCollectReady();
        }
    }

    public void PlayCollectableSound()
    {
        if (gameSettings.fxOn)
        {
            // Stopping before playing restarts the clip from its beginning even if the previous
            // play has not finished.
            collectableSource.Stop();
            collectableSource.Play();
        }
    }

    public void PlayCollectableSuperSound()
    {
        if (gameSettings.fxOn)
        {
            collectableSuperSource.Stop();
            collectableSuperSource.Play();
        }
    }

    public void PlayCollectableUltraSound()
    {
        if (gameSettings.fxOn)
        {
            collectableUltraSource.Stop();
            collectableUltraSource.Play();
        }
    }

    public void PlayMenuSound()
    {
        if (gameSettings.fxOn)
        {
            // Each call spawns a new copy of the menuSound prefab at this object's position.
            GameObject.Instantiate(menuSound, transform.position, transform.rotation);
        }
    }

    public void PlayGrantedBenjisSound()
    {
        if (gameSettings.fxOn)
        {
            grantedBenjisSource.Stop();
            grantedBenjisSource.Play();
        }
    }

    public void PlayNotEnoughBenjisSound()
    {
        if (gameSettings.fxOn)
        {
            notEnoughBenjisClip.Stop();
            notEnoughBenjisClip.Play();
        }
    }

    public void UpdateMusicSettings()
    {
        if(gameSettings.musicOn)
        {
            for (int i = 0; i < audioSource.Length - 1; i++)
            {
                if (i <= actualClip)
                {
                    audioSource[i].mute = false;
                }
                else
                {
                    audioSource[i].mute = true;
                }
            }
            //Jingle
            audioSource[10].mute = false;
        }
        else
        {
            // With music off every source is muted, the final one included, while all of them keep
            // playing silently.
            foreach(AudioSource source in audioSource)
            {
                source.mute = true;
            }
        }
    }
}
