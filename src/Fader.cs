using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Fader : MonoBehaviour
{
    public static Fader instance = null;

    // Each screen is a panel; a hidden panel keeps its objects running but shows no graphic and
    // takes no tap, so only the current screen's buttons can be tapped.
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
    private Image[] levelBackgrounds; //one per level, shown when the level is unlocked

    [SerializeField]
    private float fadeTime = 1f;

    private bool backButtonShown;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    void Start()
    {
        GameObject[] panels = { main, levelSelectionBackground, benjisBar, levelSelection1, levelSelection2, moreBenjis, store, settings, leaderBoard, pause, gameOver, uiText, tutorialBackButton };
        foreach (GameObject panel in panels)
        {
            Show(panel, false);
        }
        cover.enabled = true;
    }

    void Update()
    {
        //The tutorial's back button goes with the tutorial, so it never acts as the back of the screen beneath
        if (backButtonShown && ButtonBehaviour.state != ButtonBehaviour.States.tutorial)
        {
            Show(tutorialBackButton, false);
            backButtonShown = false;
        }
    }

    private void Show(GameObject panel, bool visible)
    {
        foreach (Graphic graphic in panel.GetComponentsInChildren<Graphic>())
        {
            graphic.enabled = visible;
        }
        foreach (Collider collider in panel.GetComponentsInChildren<Collider>())
        {
            collider.enabled = visible;
        }
        UpdateBackgroundVisibility();
    }

    public void UpdateBackgroundVisibility()
    {
        for (int i = 0; i < levelBackgrounds.Length; i++)
        {
            GameObject page = i < 10 ? levelSelection1 : levelSelection2;
            levelBackgrounds[i].enabled = page.GetComponent<Image>().enabled && PlayerSave.instance.GetLevelUnlock(i) == 1;
        }
    }

    public void LoadMain()
    {
        Show(main, true);
    }

    public void UnloadMain()
    {
        Show(main, false);
    }

    public void LoadLevelSelection1()
    {
        Show(levelSelectionBackground, true);
        Show(benjisBar, true);
        Show(levelSelection1, true);
    }

    public void UnloadLevelSelection1(bool background, bool benjis)
    {
        Show(levelSelection1, false);
        UnloadLevelSelectionShared(background, benjis);
    }

    public void LoadLevelSelection2()
    {
        Show(levelSelectionBackground, true);
        Show(benjisBar, true);
        Show(levelSelection2, true);
    }

    public void UnloadLevelSelection2(bool background, bool benjis)
    {
        Show(levelSelection2, false);
        UnloadLevelSelectionShared(background, benjis);
    }

    private void UnloadLevelSelectionShared(bool background, bool benjis)
    {
        if (background)
        {
            Show(levelSelectionBackground, false);
        }
        if (benjis)
        {
            Show(benjisBar, false);
        }
    }

    public void LoadMoreBenjis()
    {
        Show(levelSelectionBackground, true);
        Show(moreBenjis, true);
    }

    public void UnloadMoreBenjis(bool background)
    {
        Show(moreBenjis, false);
        if (background)
        {
            Show(levelSelectionBackground, false);
        }
    }

    public void LoadStore()
    {
        Show(store, true);
    }

    public void UnloadStore()
    {
        Show(store, false);
    }

    public void LoadSettings()
    {
        Show(settings, true);
    }

    public void UnloadSettings()
    {
        Show(settings, false);
    }

    public void LoadLeaderBoard()
    {
        Show(leaderBoard, true);
    }

    public void UnloadLeaderBoard()
    {
        Show(leaderBoard, false);
    }

    public void LoadPause()
    {
        cover.enabled = true;
        Show(pause, true);
    }

    public void UnloadPause()
    {
        Show(pause, false);
    }

    public void UnloadGameOver()
    {
        Show(gameOver, false);
    }

    public void ShowUIText()
    {
        Show(uiText, true);
    }

    public void HideUIText()
    {
        Show(uiText, false);
    }

    public void EnableBackButton()
    {
        Show(tutorialBackButton, true);
        backButtonShown = true;
    }

    //Run starts or resumes: the cover over the track fades away
    public IEnumerator FadeOut()
    {
        yield return new WaitForSeconds(fadeTime);
        cover.enabled = false;
    }

    public IEnumerator LoadGameover()
    {
        cover.enabled = true;
        yield return new WaitForSeconds(fadeTime);
        Show(gameOver, true);
        TutorialManager.instance.ShowRetry();
    }

    //After a quit: the stage is built again, then the main menu shows
    public IEnumerator LoadMainWithBuild(int frames)
    {
        StartCoroutine(PlatformCreator.instance.BuildStage(true));
        for (int i = 0; i < frames; i++)
        {
            yield return null;
        }
        LoadMain();
    }
}
