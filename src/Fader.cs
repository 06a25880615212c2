using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Fader : MonoBehaviour
{
    public static Fader instance = null;

    //Each screen is a panel: only the current screen's buttons can be tapped
    [SerializeField]
    private GameObject main;
    [SerializeField]
    private GameObject levelSelectionBackground; //shared by both level pages and the benjis screens
    [SerializeField]
    private GameObject benjisBar; //benjis count and its button, shared by both level pages
    [SerializeField]
    private GameObject levelSelection1;
    [SerializeField]
    private GameObject levelSelection2;
    [SerializeField]
    private GameObject moreBenjis;
    [SerializeField]
    private GameObject store;
    [SerializeField]
    private GameObject settings;
    [SerializeField]
    private GameObject leaderBoard;
    [SerializeField]
    private GameObject pause;
    [SerializeField]
    private GameObject gameOver;
    [SerializeField]
    private GameObject uiText;
    [SerializeField]
    private GameObject tutorialBackButton;

    [SerializeField]
    private Image cover;
    [SerializeField]
    private GameObject[] levelBackgrounds; //one per level, shown when the level is unlocked

    [SerializeField]
    private float fadeTime = 1f;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    //Every button sets the menu state to splash when it starts, so the screens are hidden once all of them have started
    IEnumerator Start()
    {
        // Inactive objects do not start, so panels are hidden only after one frame's wait.
        yield return null;
        // The tutorial back button is hidden with the screens, but the cover is left as it is.
        GameObject[] panels = { main, levelSelectionBackground, benjisBar, levelSelection1, levelSelection2, moreBenjis, store, settings, leaderBoard, pause, gameOver, uiText, tutorialBackButton };
        foreach (GameObject panel in panels)
        {
            panel.SetActive(false);
        }
        UpdateBackgroundVisibility();
    }

    void Update()
    {
        //The tutorial's back button goes with the tutorial, so it never acts as the back of the screen beneath
        if (tutorialBackButton.activeSelf && ButtonBehaviour.state != ButtonBehaviour.States.tutorial)
        {
            tutorialBackButton.SetActive(false);
        }
    }

    public void UpdateBackgroundVisibility()
    {
        for (int i = 0; i < levelBackgrounds.Length; i++)
        {
            // A level shows as unlocked only when its saved value is 1.
            levelBackgrounds[i].SetActive(PlayerSave.instance.GetLevelUnlock(i) == 1);
        }
    }

    public void LoadMain()
    {
        main.SetActive(true);
    }

    public void UnloadMain()
    {
        main.SetActive(false);
    }

    public void LoadLevelSelection1()
    {
        levelSelectionBackground.SetActive(true);
        benjisBar.SetActive(true);
        levelSelection1.SetActive(true);
    }

    /// <summary>
    /// The flags leave shared parts up for the next screen, such as the background and benjis bar
    /// when going from page 1 to page 2.
    /// </summary>
    public void UnloadLevelSelection1(bool background, bool benjis)
    {
        levelSelection1.SetActive(false);
        UnloadLevelSelectionShared(background, benjis);
    }

    public void LoadLevelSelection2()
    {
        levelSelectionBackground.SetActive(true);
        benjisBar.SetActive(true);
        levelSelection2.SetActive(true);
    }

    public void UnloadLevelSelection2(bool background, bool benjis)
    {
        levelSelection2.SetActive(false);
        UnloadLevelSelectionShared(background, benjis);
    }

    private void UnloadLevelSelectionShared(bool background, bool benjis)
    {
        if (background)
        {
            levelSelectionBackground.SetActive(false);
        }
        if (benjis)
        {
            benjisBar.SetActive(false);
        }
    }

    public void LoadMoreBenjis()
    {
        levelSelectionBackground.SetActive(true);
        moreBenjis.SetActive(true);
    }

    public void UnloadMoreBenjis(bool background)
    {
        moreBenjis.SetActive(false);
        if (background)
        {
            levelSelectionBackground.SetActive(false);
        }
    }

    public void LoadStore()
    {
        store.SetActive(true);
    }

    public void UnloadStore()
    {
        store.SetActive(false);
    }

    public void LoadSettings()
    {
        settings.SetActive(true);
    }

    public void UnloadSettings()
    {
        settings.SetActive(false);
    }

    public void LoadLeaderBoard()
    {
        leaderBoard.SetActive(true);
    }

    public void UnloadLeaderBoard()
    {
        leaderBoard.SetActive(false);
    }

    public void LoadPause()
    {
        // The cover stays after UnloadPause. Only FadeOut clears it.
        cover.enabled = true;
        pause.SetActive(true);
    }

    public void UnloadPause()
    {
        pause.SetActive(false);
    }

    public void UnloadGameOver()
    {
        gameOver.SetActive(false);
    }

    public void ShowUIText()
    {
        uiText.SetActive(true);
    }

    public void HideUIText()
    {
        uiText.SetActive(false);
    }

    public void EnableBackButton()
    {
        tutorialBackButton.SetActive(true);
    }

    //Run starts or resumes: the cover over the track fades away
    public IEnumerator FadeOut()
    {
        // The cover clears after fadeTime, one second by default.
        yield return new WaitForSeconds(fadeTime);
        cover.enabled = false;
    }

    public IEnumerator LoadGameover()
    {
        // The cover shows at once, and the game-over panel and retry only after fadeTime.
        cover.enabled = true;
        yield return new WaitForSeconds(fadeTime);
        gameOver.SetActive(true);
        TutorialManager.instance.ShowRetry();
    }

    //After a quit: the stage is built again, then the main menu shows
    public IEnumerator LoadMainWithBuild(int frames)
    {
        // With frames at 0, the main menu shows in the same frame the build starts.
        StartCoroutine(PlatformCreator.instance.BuildStage(true));
        for (int i = 0; i < frames; i++)
        {
            yield return null;
        }
        LoadMain();
    }
}
