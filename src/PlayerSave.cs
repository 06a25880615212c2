/*
 * Keeps the player's progress and settings in fields mirrored to PlayerPrefs. Awake seeds default
 * values on the first run, detected by a missing Initialized key, then loads every key into the
 * fields. Each Modify method updates one field and writes it straight back, while the Get methods
 * read only the fields. Level unlocks and played tutorials are stored as strings with one digit
 * per entry, edited by position.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class PlayerSave : MonoBehaviour
{
    //https://docs.unity3d.com/ScriptReference/PlayerPrefs.html
    //Unlocks - "taille : 1 - modif : newValue - remplacement : levelsUnlock.Remove(levelId, 1) ou levelsUnlock.insert"

    public static PlayerSave instance = null;

    public Text log;

    //Unlock Saves
    private string levelsUnlocks; //20 levels = long chaine :O
    private string tutorialsPlayed;

    //Player Stats
    private int benjis;
    private int bestScore;

    //GameManager Settings
    private int jump; //0 = gyro , 1 = touch
    private int down; //0 = gyro , 1 = touch

    //Settings
    private int music; //0 = Desactivated - 1 = Activated
    private int fx; //0 = Desactivated - 1 = Activated
    private int graphics; //0 = Low Graphics - 1 = High Graphics

    //Refs
    private LevelManager levelManager;

    // Use this for initialization
    void Start ()
    {
        levelManager = LevelManager.instance;
	}

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        // Seeding runs before LoadStats so every key LoadStats reads already holds a value on the
        // first run.
        if (!PlayerPrefs.HasKey("Initialized"))
        {
            PlayerPrefs.SetInt("Initialized",1);
            PlayerPrefs.SetInt("BS", 0);
            PlayerPrefs.SetInt("Benjis", 30);
            PlayerPrefs.SetString("Unlocks", "10000000000000000000"); //First Level Unlock
            PlayerPrefs.SetString("Tutorials", "0000000000000");

            //GameSettings
            PlayerPrefs.SetInt("Jump", 0); //0 = gyro , 1 = touch
            PlayerPrefs.SetInt("Down", 0); //0 = gyro , 1 = touch
            PlayerPrefs.SetInt("Music", 1); //0 = Desactivated - 1 = Activated
            PlayerPrefs.SetInt("Fx", 1); //0 = Desactivated - 1 = Activated
            PlayerPrefs.SetInt("Graphics", 1); //0 = Low Graphics - 1 = High Graphics


        }
        //Load Stats
        LoadStats();
    }

    public void ModifyUnlock(int levelID, int newValue)
    {
        if (newValue > 1)
        {
            Debug.LogError("Wrong Unlock format");
        }

        string levelString = string.Empty;
        // Replaces one digit by removing it and inserting the new one at the same index, so
        // levelID must be a valid index into the string. Example: level 2 set to 1 turns 1000...
        // into 1010....
        levelString = levelsUnlocks.Remove(levelID, 1);
        string newEntry = newValue.ToString();
        levelString = levelString.Insert(levelID, newEntry);
        levelsUnlocks = levelString;

        PlayerPrefs.SetString("Unlocks", levelsUnlocks);
    }

    public void ModifyTutorial(int tutorialID, bool played)
    {
        int newValue = played ? 1 : 0;
        // Same remove-and-insert replacement as ModifyUnlock, writing 1 for played and 0
        // otherwise.
        string tutorialString = tutorialsPlayed.Remove(tutorialID, 1);
        string newEntry = newValue.ToString();
        tutorialString = tutorialString.Insert(tutorialID, newEntry);
        tutorialsPlayed = tutorialString;

        PlayerPrefs.SetString("Tutorials", tutorialsPlayed);
    }


    public void ModifyBenjis(int newValue)
    {
        if (newValue < 0)
        {
            Debug.LogError("Wrong benjis format");
        }

        benjis = newValue;
        PlayerPrefs.SetInt("Benjis", benjis);
    }

    public void ModifyBestScore(int newValue)
    {
        bestScore = newValue;
        PlayerPrefs.SetInt("BS", bestScore);

        //Analytics

        string eventName = "LevelX_Unlock";

        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("score", bestScore);
        parameters.Add("benjis", benjis);
        // Each call sends one analytics event carrying the new best score and the current benjis
        // count.
        Analytics.CustomEvent(eventName, parameters);
    }

    public void ModifyJump(int newValue)
    {
        jump = newValue;
        PlayerPrefs.SetInt("Jump", jump);
    }

    public void ModifyDown(int newValue)
    {
        down = newValue;
        PlayerPrefs.SetInt("Down", down);
    }

    public void ModifyMusic(int newValue)
    {
        music = newValue;

        PlayerPrefs.SetInt("Music", music);
    }
    public void ModifyFx(int newValue)
    {
        fx = newValue;

        PlayerPrefs.SetInt("Fx", fx);
    }
    public void ModifyGraphics(int newValue)
    {
        graphics = newValue;

        PlayerPrefs.SetInt("Graphics", graphics);
    }

    public int GetLevelUnlock(int levelID)
    {
        // GetNumericValue turns the digit character into its number, so '1' gives 1 and '0' gives
        // 0.
        int result = (int)(char.GetNumericValue(levelsUnlocks[levelID]));
        return result;
    }
    public bool GetTutorialPlayed(int tutorialID)
    {
        int result = (int)(char.GetNumericValue(tutorialsPlayed[tutorialID]));
        return result == 1;
    }
    public int GetBenjis()
    {
        return benjis;
    }
    public int GetBestScore()
    {
        return bestScore;
    }
    public int GetMaxLevel()
    {
        // Starting at -1 and adding each of the first 20 unlock digits yields the count of
        // unlocked levels minus one. Example: only level 0 unlocked gives 0; levels 0 to 3 give 3.
        // This equals the highest unlocked index only while unlocks run contiguously from 0.
        int result = -1;

        for (int i = 0; i < 20; i++)
        {
            result += GetLevelUnlock(i);
        }

        return result;
    }
    public int GetJump()
    {
        return jump;
    }
    public int GetDown()
    {
        return down;
    }
    public int GetMusic()
    {
        return music;
    }
    public int GetFx()
    {
        return fx;
    }
    public int GetGraphics()
    {
        return graphics;
    }

    public void SaveStats()
    {
        // Rewrites every field to its PlayerPrefs key in one pass.
        PlayerPrefs.SetString("Unlocks", levelsUnlocks);
        PlayerPrefs.SetString("Tutorials", tutorialsPlayed);
        PlayerPrefs.SetInt("Benjis", benjis);
        PlayerPrefs.SetInt("BS", bestScore);
        PlayerPrefs.SetInt("Jump", jump);
        PlayerPrefs.SetInt("Down", down);
        PlayerPrefs.SetInt("Music", music);
        PlayerPrefs.SetInt("Fx", fx);
        PlayerPrefs.SetInt("Graphics", graphics);
}

    public void LoadStats()
    {
        // GetInt returns 0 for a missing key, so a stat absent from storage loads as 0.
        levelsUnlocks = PlayerPrefs.GetString("Unlocks");
        tutorialsPlayed = PlayerPrefs.GetString("Tutorials");
        benjis = PlayerPrefs.GetInt("Benjis");
        bestScore = PlayerPrefs.GetInt("BS");
        jump = PlayerPrefs.GetInt("Jump");
        down = PlayerPrefs.GetInt("Down");
        music = PlayerPrefs.GetInt("Music");
        fx = PlayerPrefs.GetInt("Fx");
        graphics = PlayerPrefs.GetInt("Graphics");
    }

    public void UpdateMaxLevel(int max)
    {
        // Sets levels 0 through max inclusive to unlocked; max 3 unlocks 0, 1, 2 and 3, keeping
        // unlocks contiguous for GetMaxLevel.
        for(int i = 0; i < max + 1; i ++)
        {
            ModifyUnlock(i, 1);
        }
    }

    public void ResetTutorials()
    {
        // Restores the same all-unplayed string written on the first run and saves it immediately.
        tutorialsPlayed = "0000000000000";
        PlayerPrefs.SetString("Tutorials", tutorialsPlayed);
    }
}
