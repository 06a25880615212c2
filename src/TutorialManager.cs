/*
 * Shows each tutorial image at most once, using PlayerSave to remember which have been played.
 * Showing one switches ButtonBehaviour to its tutorial state, stops game time, enables the image,
 * marks it played and enables the back button. Closing it hides the image, restores the earlier
 * button state, sets the time scale to 2 and, for some tutorials, chains straight into the next.
 * The public Show methods map each in-game moment to a fixed tutorial index and delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialManager : MonoBehaviour
{
    public static TutorialManager instance = null;

    [SerializeField]
    private Image[] tutorials;

    [SerializeField]
    private GameObject cheat;
    private int lastOpenedTutorial;
    private bool slideTutoShowed;

    [SerializeField]
    private float cheatDuration = 3f;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void CloseLastOpenedTutorial()
    {
        tutorials[lastOpenedTutorial].enabled = false;
        ButtonBehaviour.LoadLastStateBeforeTutorial();
        Time.timeScale = 2f;

        Debug.Log("closing tuto " + lastOpenedTutorial);

        // Closing tutorial 0, 2 or 3 opens 1, 3 or 4 at once, so closing 2 leads to 3 and then to
        // 4; the chain stops at any tutorial already played.
        int[] showNext = { 0, 2, 3 };

        foreach (int i in showNext)
        {
            if (lastOpenedTutorial == i)
            {
                //Play.. SHow next Immediatly
                lastOpenedTutorial++;
                ShowTutorial(lastOpenedTutorial);
                break;
            }
        }
    }

    private void ShowTutorial(int tutorialID, float delay)
    {
        if (!(PlayerSave.instance.GetTutorialPlayed(tutorialID)))
        {
            StartCoroutine(ShowTutorialCoroutine(tutorialID, delay));
        }
    }

    IEnumerator ShowTutorialCoroutine(int tutorialID, float delay)
    {
        // WaitForSeconds counts scaled time, so at time scale 2 a 1.5 second delay passes in 0.75
        // real seconds, and it does not advance while time is stopped.
        yield return new WaitForSeconds(delay);
        ButtonBehaviour.ChangeStateToTutorial();
        Time.timeScale = 0f;
        tutorials[tutorialID].enabled = true;
        PlayerSave.instance.ModifyTutorial(tutorialID, true);
        lastOpenedTutorial = tutorialID;

        Fader.instance.EnableBackButton();
    }

    private void ShowTutorial(int tutorialID)
    {
        if (!(PlayerSave.instance.GetTutorialPlayed(tutorialID)))
        {
            Debug.Log("showing tuto " + tutorialID);
            ButtonBehaviour.ChangeStateToTutorial();
            Time.timeScale = 0f;
            tutorials[tutorialID].enabled = true;
            PlayerSave.instance.ModifyTutorial(tutorialID, true);
            lastOpenedTutorial = tutorialID;

            Fader.instance.EnableBackButton();
        }
    }

    private void ActivateCheat()
    {
        StartCoroutine(ActivateCheatCoroutine());
    }

    IEnumerator ActivateCheatCoroutine()
    {
        cheat.SetActive(true);
        // Measured in scaled time like the tutorial delays.
        yield return new WaitForSeconds(cheatDuration);
        cheat.SetActive(false);
    }

    // API METHODS TO SHOW TUTOS
    public void ShowWelcome()
    {
        ShowTutorial(0, 1.5f);
    }

    public void ShowLevelAccess()
    {
        ShowTutorial(1);
    }

    public void ShowSlide()
    {
        ShowTutorial(2, 1.5f);
        // Set even when tutorial 2 was already played, so the orb tutorials can still appear in
        // later sessions.
        slideTutoShowed = true;
    }

    public void ShowCollect()
    {
        ShowTutorial(3);
    }

    public void ShowPause()
    {
        ShowTutorial(4);
    }

    public void ShowSuperOrbs()
    {
        if (slideTutoShowed && LevelManager.instance.state == LevelManager.States.playing)
        {
            ShowTutorial(5, 6f);
        }
    }

    public void ShowUltraOrbs()
    {
        if (slideTutoShowed && LevelManager.instance.state == LevelManager.States.playing)
        {
            ShowTutorial(6, 6f);
        }
    }

    public void ShowNextLevel()
    {
        ShowTutorial(7, 10.5f);
    }

    public void ShowSkills()
    {
        ShowTutorial(8, 10.5f);
    }

    public void ShowGameOver()
    {
        ShowTutorial(9, 5.3f);
    }

    public void ShowRetry()
    {
        ShowTutorial(10);
    }

    public void ShowNoBenjis()
    {
        ShowTutorial(11);
    }

    public void ShowGameCompleted()
    {
        ShowTutorial(12, 10.5f);
    }
}
