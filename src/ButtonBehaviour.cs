/*
 * Turns touches on menu buttons and a few key presses into moves between game screens, using one
 * static state shared by every button and a per-button id string. Start caches the game's
 * singleton managers and resets the shared state to splash. OnTouchUp branches first on that
 * state, then on id. A typical move sets the new state, unloads the current panel through Fader,
 * loads the next one and plays the menu sound. Update polls keys each frame. ChangeStateToTutorial
 * and LoadLastStateBeforeTutorial share one saved slot, so their calls have to alternate.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.UI;
using UnityEngine.SceneManagement;

public class ButtonBehaviour : MonoBehaviour {
    public Text log;
	
	/// <summary>
	/// Compared against names such as "play" or "back", and against the digit strings "0" to "19"
	/// on level buttons.
	/// </summary>
	public string id;

	private bool selected = false;
	
	private PlatformCreator pc;
	private LevelManager levelManager;
	private BallBehaviour ballB;
	private Banker banker;
	private NewBenjiAnimation animator;
	private AdManager adManager;
	private MusicManager musicManager;
	private GameSettings gameSettings;
	private GS.FBManager fbManager;

	/// <summary>
	/// The states listed here are what OnTouchUp switches on. The splash state has no case there,
	/// so touches do nothing until something else changes the state.
	/// </summary>
	public enum States {splash, main, levelSelection1, levelSelection2, moreBenjis, store, pause, gameover, settings, sound, leaderboard, playing, tutorial};
	/// <summary>
	/// Static, so all buttons read and write one value, and the current screen decides which ids
	/// can react.
	/// </summary>
	static public States state;
	/// <summary>
	/// One slot only: calling ChangeStateToTutorial twice before restoring stores tutorial itself
	/// here.
	/// </summary>
	private static States lastStateBeforeTutorial;

	private Fader fader;
	

 // Use this for initialization
	private void Start () {
		// Cached once; Update and OnTouchUp rely on each singleton already existing when Start
		// runs.
		fader = Fader.instance;
		pc = PlatformCreator.instance;
		levelManager = LevelManager.instance;
		ballB = BallBehaviour.instance;
		banker = Banker.instance;
		animator = NewBenjiAnimation.instance;
		adManager = AdManager.instance;
		musicManager = MusicManager.instance;
		gameSettings = GameSettings.instance;
		fbManager = GS.FBManager.instance;
		// Every instance runs this, so a button whose Start runs later resets the shared state to
		// splash.
		state = States.splash;
		
	}
	
 // Update is called once per frame
	private void Update () {
		// W starts level 0 from any screen, buying access without checking HasAccess and unloading
		// the main panel whatever panel is open.
		if(Input.GetKeyDown("w")) {
			banker.BuyLevelAccess(0);
			state = States.playing;
			fader.UnloadMain();
			StartCoroutine(fader.FadeOut());
			fader.ShowUIText();
			levelManager.StartNewGame(0);
			ballB.ResetPosition();
			ballB.Forward();
		}
		// X adds 100 to the score and C adds 4 to collected.
		if(Input.GetKeyDown("x")) {
			levelManager.score += 100;
		}
		if(Input.GetKeyDown("c")) {
			levelManager.collected += 4;
		}

		//EscapeButton
		if(Input.GetKeyDown(KeyCode.Escape)) {
			Debug.Log("here");
			// Escape only pauses during play; in any other state it just logs.
			if (state == States.playing) {
				state = States.pause;
				levelManager.PauseGame();
				fader.LoadPause ();
				musicManager.PlayMenuSound();
			}
		}

		// The log text is optional and shows the current state when it is assigned.
		if(log != null) { 
			log.text = "Menu : " + state;
		}
	}
	
 // When touching the screen
	private void OnTouchUp() {
		// An id with no case under the current state does nothing, so buttons on hidden panels can
		// share ids safely.
		switch(state) {
		case States.main:
			switch(id) {
			case "play":
				state = States.levelSelection1;
				fader.UnloadMain();
				fader.LoadLevelSelection1();
				musicManager.PlayMenuSound();
				TutorialManager.instance.ShowWelcome();
				break;
				
			case "settings":
				state = States.settings;
				fader.UnloadMain();
				fader.LoadSettings();
				musicManager.PlayMenuSound();
				break;
				
			case "leaderboard":
				state = States.leaderboard;
				fader.UnloadMain();
				fader.LoadLeaderBoard();
				musicManager.PlayMenuSound();
				break;
			}
			break;
			
			
		case States.levelSelection1:
			if(id == "back") {
				state = States.main;
				// The two flags passed to UnloadLevelSelection1 differ by destination: (true,true)
				// for main or play, (false,false) for page two and (false,true) for the
				// more-benjis panel.
				fader.UnloadLevelSelection1(true,true);
				fader.LoadMain();
				musicManager.PlayMenuSound();
			}
			if(id == "+") {
				Debug.Log("+");
				state = States.levelSelection2;
				fader.UnloadLevelSelection1(false,false);
				fader.LoadLevelSelection2();
			}
			if(id == "benjis") {
				state = States.moreBenjis;
				fader.UnloadLevelSelection1(false,true);
				fader.LoadMoreBenjis();
				musicManager.PlayMenuSound();
			}
			// Matches the ids "0" to "9" to a level index; for example id "7" gives i = 7 and
			// checks HasAccess(7).
			for(int i = 0 ; i < 10 ; i ++) {
				if(id == i.ToString()) {
					// Only result 2 buys access and starts play. The ball is reset before Forward
					// is called, and the game is started after the panel fades.
					if(banker.HasAccess(i) == 2) {
						banker.BuyLevelAccess(i);
						state = States.playing;
						fader.UnloadLevelSelection1(true,true);
						StartCoroutine(fader.FadeOut());
						fader.ShowUIText();
						levelManager.StartNewGame(i);
						ballB.ResetPosition();
						ballB.Forward();
						musicManager.PlayMenuSound();
					}
					else if(banker.HasAccess(i) == 1) {
						animator.Animate(2);
						// Result 1 animates and shows a tutorial, while result 0 only logs.
						TutorialManager.instance.ShowNoBenjis ();
					}
					else if(banker.HasAccess(i) == 0) {
						Debug.Log("no access yet!");
					}
				}
			}
			break;
			
			
		case States.levelSelection2:
			if(id == "back") {
				state = States.main;
				fader.UnloadLevelSelection2(true,true);
				fader.LoadMain();
				musicManager.PlayMenuSound();
			}
			if(id == "-") {
				state = States.levelSelection1;
				fader.UnloadLevelSelection2(false,false);
				fader.LoadLevelSelection1();
				musicManager.PlayMenuSound();
			}
			if(id == "benjis") {
				state = States.moreBenjis;
				fader.UnloadLevelSelection2(false,true);
				fader.LoadMoreBenjis();
				musicManager.PlayMenuSound();
			}
			// The second page covers ids "10" to "19"; result 1 here animates but shows no
			// tutorial.
			for(int i = 10 ; i < 20 ; i ++) {
				if(id == i.ToString()) {
					if(banker.HasAccess(i) == 2) {
						banker.BuyLevelAccess(i);
						state = States.playing;
						fader.UnloadLevelSelection2(true,true);
						StartCoroutine(fader.FadeOut());
						fader.ShowUIText();
						levelManager.StartNewGame(i);
						ballB.ResetPosition();
						ballB.Forward();
						musicManager.PlayMenuSound();
					}
					else if(banker.HasAccess(i) == 1) {
						animator.Animate(2);
					}
					
					else if(banker.HasAccess(i) == 0) {
						Debug.Log("no access yet!");
					}
				}
			}
			break;
			
		case States.moreBenjis:
			switch(id) {
			case "back":
				state = States.levelSelection1;
				// Back always returns to page one, even when this panel was opened from page two.
				fader.UnloadMoreBenjis (false);
				fader.LoadLevelSelection1();
				musicManager.PlayMenuSound();
				break;
				
			case "watch ad":
				musicManager.PlayMenuSound();
				adManager.ShowAd();
				break;
				
			case "buy":
				state = States.store;
				fader.UnloadMoreBenjis(false);
				fader.LoadStore();
				musicManager.PlayMenuSound();
				break;
			}
			break;
			
		case States.store:
			switch(id) {
			case "buy benjis":
				PurchaseManager.instance.BuyConsumable();
				musicManager.PlayMenuSound();
				break;
				
			case "back":
				state = States.moreBenjis;
				fader.UnloadStore();
				fader.LoadMoreBenjis();
				musicManager.PlayMenuSound();
				break;
			}
			break;
			
			
		case States.settings:
			switch(id) {
			case "jump":
				gameSettings.ChangeJump();
				musicManager.PlayMenuSound();
				break;

			case "down":
				gameSettings.ChangeDown();
				musicManager.PlayMenuSound();
				break;

			case "music":
				gameSettings.ChangeMusic();
				musicManager.PlayMenuSound();
				break;
			
			case "fx":
				gameSettings.ChangeFx();
				musicManager.PlayMenuSound();
				break;

			case "graphics" :
				gameSettings.ChangeGraphics();
				musicManager.PlayMenuSound();
				break;
			case "reset tutorials":
				PlayerSave.instance.ResetTutorials();
				musicManager.PlayMenuSound ();
				break;


			case "back":
				// Settings opens from main or pause, so the level manager's state chooses which of
				// those panels to reload.
				if(levelManager.state == LevelManager.States.menu) {
					state = States.main;
					fader.LoadMain();
				}
				else if (levelManager.state == LevelManager.States.pause) {
					state = States.pause;
					fader.LoadPause();
				}
				fader.UnloadSettings();
				musicManager.PlayMenuSound();
				break;
			}
			break;
			
	
			case States.leaderboard:
				switch(id) {
				case "back":
					state = States.main;
					fader.LoadMain();
					fader.UnloadLeaderBoard();
					musicManager.PlayMenuSound();
					break;
					
				case "login":
					fbManager.InitNLogin();
					musicManager.PlayMenuSound();
					break;
					
				case "logout":
					// Logging out also leaves the leaderboard for the main menu.
					fbManager.LogoutFB();
					fader.UnloadLeaderBoard();
					fader.LoadMain();
					state = States.main;
					musicManager.PlayMenuSound();
					break;
				}
				break;
			
			case States.playing:
				if(id == "pause") {
					state = States.pause;
					levelManager.PauseGame();
					fader.LoadPause();
					musicManager.PlayMenuSound();
				}
				break;
				
			case States.pause:
				// Pause buttons respond only while the level manager also reports pause.
				if(levelManager.state == LevelManager.States.pause) {
					switch(id) {
					case "resume":
						state = States.playing;
						fader.UnloadPause();
						levelManager.ResumeGame();
						StartCoroutine(fader.FadeOut());
						musicManager.PlayMenuSound();
						break;
						
					case "quit":
						state = States.main;
						fader.UnloadPause();
						levelManager.QuitGame();
						StartCoroutine(fader.LoadMainWithBuild(6));
						fader.HideUIText();
						// Each way out of a game (quit, main menu, level selection) calls
						// PerformInstantClipChange(-1).
						musicManager.PerformInstantClipChange(-1);
						musicManager.PlayMenuSound();
						break;
					
					case "settings":
						state = States.settings;
						fader.UnloadPause();
						fader.LoadSettings();
						musicManager.PlayMenuSound();
						break;
					}
				}
				break;
				
			case States.gameover:
				switch(id) {
				case "retry":
					// Retry starts the level that was chosen again, and pays its access as a level
					// button does.
					if(banker.HasAccess(levelManager.startLevel) != 2) {
						// The break leaves the switch early, so the state stays gameover.
						animator.Animate(2);
						break;
					}
					banker.BuyLevelAccess(levelManager.startLevel);
					state = States.playing;
					fader.UnloadGameOver();
					ballB.ResetPosition();
					ballB.Forward();
					StartCoroutine(fader.FadeOut());
					fader.ShowUIText();
					levelManager.StartNewGame(levelManager.startLevel);
					musicManager.PlayMenuSound();
					break;
					
				case "main menu":
					state = States.main;
					fader.UnloadGameOver();
					// Setting menu here makes a later back from settings return to main rather
					// than to pause.
					levelManager.state = LevelManager.States.menu;
					fader.UnloadGameOver();
					fader.HideUIText();
					fader.LoadMain();
					musicManager.PerformInstantClipChange(-1);
					musicManager.PlayMenuSound();
					break;
					
				case "level selection":
					state = States.levelSelection1;
					fader.UnloadGameOver();
					levelManager.state = LevelManager.States.menu;
					fader.UnloadGameOver();
					fader.HideUIText();
					fader.LoadLevelSelection1();
					musicManager.PerformInstantClipChange(-1);
					musicManager.PlayMenuSound();
					break;
					
				}
				break;

		case States.tutorial:
			// This only closes the last opened tutorial; the shared state is not changed here.
			if(id == "back") {
				TutorialManager.instance.CloseLastOpenedTutorial ();
				musicManager.PlayMenuSound ();
			}
			break;
			
		}
	}

	/// <summary>
	/// Saves the current state before switching, so LoadLastStateBeforeTutorial can return to it.
	/// </summary>
	public static void ChangeStateToTutorial() {
		lastStateBeforeTutorial = state;
		state = States.tutorial;
	}

	public static void LoadLastStateBeforeTutorial() {
		state = lastStateBeforeTutorial;
	}
}
