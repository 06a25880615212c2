/*
 * Keeps the settings screen in step with the saved player settings. Start copies the saved music
 * and effects values into musicOn and fxOn, applies the saved quality level and redraws the
 * labels. Each Change method flips one saved value between 0 and 1, applies it where it has an
 * effect, and redraws. The Change methods use the playerSave field that Start fills, so they need
 * Start to have run.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameSettings : MonoBehaviour
{
    public static GameSettings instance = null;

    [HideInInspector]
    public bool musicOn = true;
    [HideInInspector]
    public bool fxOn = true;

    [SerializeField]
    private Text jumpText;
    [SerializeField]
    private Text downText;
    [SerializeField]
    private Text musicText;
    [SerializeField]
    private Text fxText;
    [SerializeField]
    private Text graphicsText;

    private PlayerSave playerSave;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    //The saved settings take effect at start
    void Start()
    {
        playerSave = PlayerSave.instance;
        // A saved value of 1 means on, and any other value means off.
        musicOn = playerSave.GetMusic() == 1;
        fxOn = playerSave.GetFx() == 1;
        // The saved graphics value is used as the quality level index, so 0 picks the first level
        // and 1 the second.
        QualitySettings.SetQualityLevel(playerSave.GetGraphics());
        MusicManager.instance.UpdateMusicSettings();
        ShowSettings();
    }

    public void ChangeJump()
    {
        // Subtracting from 1 flips the saved value: 0 is saved as 1 and 1 as 0.
        playerSave.ModifyJump(1 - playerSave.GetJump());
        ShowSettings();
    }

    public void ChangeDown()
    {
        playerSave.ModifyDown(1 - playerSave.GetDown());
        ShowSettings();
    }

    public void ChangeMusic()
    {
        playerSave.ModifyMusic(1 - playerSave.GetMusic());
        // The flag is read back from the save after the write, so it shows what was stored.
        musicOn = playerSave.GetMusic() == 1;
        MusicManager.instance.UpdateMusicSettings();
        ShowSettings();
    }

    public void ChangeFx()
    {
        playerSave.ModifyFx(1 - playerSave.GetFx());
        fxOn = playerSave.GetFx() == 1;
        ShowSettings();
    }

    public void ChangeGraphics()
    {
        playerSave.ModifyGraphics(1 - playerSave.GetGraphics());
        QualitySettings.SetQualityLevel(playerSave.GetGraphics());
        ShowSettings();
    }

    private void ShowSettings()
    {
        // A value of 0 shows gyro or low, and any other value shows touch or high.
        jumpText.text = "Jump : " + (playerSave.GetJump() == 0 ? "gyro" : "touch");
        downText.text = "Down : " + (playerSave.GetDown() == 0 ? "gyro" : "touch");
        musicText.text = "Music : " + (musicOn ? "on" : "off");
        fxText.text = "Fx : " + (fxOn ? "on" : "off");
        graphicsText.text = "Graphics : " + (playerSave.GetGraphics() == 0 ? "low" : "high");
    }
}
