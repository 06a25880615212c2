/*
 * Runs one game session from a score counter. FixedUpdate adds points while the state is playing,
 * and each frame LevelChecker compares the score with fixed bands to step the level up. Each level
 * change pushes speed, platform-generation odds, curve, light and background settings through
 * ApplyLevelDifficulty, and most changes also open a timed levelChange window on the platform
 * creator, during which the level label blinks. UpdateSpeed eases platform speed toward the
 * current level's target every frame. Start caches the other singletons and begins the intro
 * build, and StartNewGame must set state, score and level together so that the next point lands in
 * the chosen level's band. EndGame and QuitGame save the best score and highest level, reset to
 * level 0 settings and turn collected items into saved benjis.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class LevelManager : MonoBehaviour {

	public static float scoreAcc = 1f;
	public static LevelManager instance;
    /// <summary>
    /// Invoked at the start of every ApplyLevelDifficulty call, including the level 0 reset on game
    /// end and quit.
    /// </summary>
    public UnityEngine.Events.UnityEvent OnLevelChanged;

    private PlatformCreator platformCreator;
	private CurveBehaviour curveB;
	private Fader fader;
	private BallBehaviour ballB;
	private PlayerSave playerSave;
	private NewBenjiAnimation benjiAnimator;
	private MusicManager musicManager;
    private PlatformRotator platformRotator;

	/// <summary>
	/// Set here as follows: building by LaunchGame, playing by StartNewGame and ResumeGame, pause
	/// by PauseGame, menu by QuitGame and gameover by EndGame. Only playing makes the score grow
	/// and refreshes the score and level labels.
	/// </summary>
	public enum States{ building, playing, menu, pause, gameover};

	public Text log;
	[HideInInspector]
	public int score = 0;
	public Text scoreText;
	public int collected;
	public Text collectableText;
	private int benjis = 0;
	public Text benjisText;

	[HideInInspector]
	public int level;
	[HideInInspector]
	public int startLevel;
	/// <summary>
	/// Highest level reached. It is loaded from PlayerSave in Start and written back when a
	/// finished run goes higher.
	/// </summary>
	private int maxLevel = 0;
	public Text levelText;

	[HideInInspector]
	public int time;
	public Text timeText;
	[HideInInspector]
	public float startedTime;

	private ColorManager colorManager;

	[SerializeField]
	private LightRotator directionalLight;

	/// <summary>
	/// Length of the levelChange window opened by ApplyLevelDifficultyCoroutine. WaitForSeconds
	/// counts scaled time, so 10 is about 5 real seconds at timeScale 2.
	/// </summary>
	[SerializeField] private float changingLevelTime = 10f;
	/// <summary>
	/// Length of both the hidden and the shown half of each level label blink, in scaled seconds.
	/// </summary>
	[SerializeField] private float blinkingTime = 1f;
	[SerializeField] private float timeToEndGame = 3f;
	/// <summary>
	/// Each FixedUpdate adds twice this value while playing. The serialized value only lasts until
	/// ApplyLevelDifficulty sets it, which levels 0 to 10 do.
	/// </summary>
	[SerializeField] private int scoreFactor = 7;
	/// <summary>
	/// Request for Update to start another BlinkLevelText; Update clears it as soon as it reads it.
	/// </summary>
	private bool blink;
	/// <summary>
	/// Target platform speed that UpdateSpeed eases toward.
	/// </summary>
	private float newSpeed;
	private float speedTransitionSpeed = 0.3f;

	public States state;


	private void Awake(){
		// Only the first manager to wake fills the static instance; later ones leave it unchanged.
		if (instance == null) {
			instance = this;
		}
        //game Speed up
        Time.timeScale = 2f;
        // Keeps physics at 50 steps per real second. Each step is 0.02 * 2 = 0.04 scaled seconds,
        // and 0.04 scaled seconds pass in 0.02 real seconds.
        Time.fixedDeltaTime = 0.02f * Time.timeScale;
    }

	// Use this for initialization
	void Start () {
		platformCreator = PlatformCreator.instance;
		curveB = CurveBehaviour.instance;
		fader = Fader.instance;
		ballB = BallBehaviour.instance;
		playerSave = PlayerSave.instance;
		benjiAnimator = NewBenjiAnimation.instance;
		musicManager = MusicManager.instance;
		colorManager = ColorManager.instance;
        platformRotator = PlatformRotator.instance;
        // The target starts at the current speed so that UpdateSpeed moves nothing until a level
        // applies.
        newSpeed = PlatformBehaviour.speed;

        score = 0;
		// Set to -1 so that LevelChecker's first band (score 1 to 100000, entered from level -1)
		// can fire once points start.
		level = -1;
		maxLevel = playerSave.GetMaxLevel ();
		benjis = playerSave.GetBenjis ();

		startedTime = Time.time;
		StartCoroutine (LaunchGame ());
    }

	// Update is called once per frame
	void Update () {
		// The flag is cleared before the coroutine starts, so a request made this frame starts
		// exactly one blink cycle.
		if (blink) {
			blink = false;
			StartCoroutine (BlinkLevelText ());
		}

		// LevelChecker may set newSpeed through ApplyLevelDifficulty before UpdateSpeed eases
		// toward it in the same frame.
		LevelChecker ();
		UpdateSpeed ();
		UpdateText ();

		if (log != null) {
			log.text = "state : " + state + "\nlevel : " + level;
		}


	}

	void FixedUpdate(){
		if (state==States.playing) {
			// Example: level 0 sets scoreFactor to 25, so each step adds 50 points. The
			// 100000-point band then lasts 2000 steps, about 40 real seconds at 50 steps per
			// second.
			score += 2 * scoreFactor;
		}
	}

	/// <summary>
	/// Used for every level change except levels 0 and 11. It raises the platform creator's
	/// levelChange flag and the blink request, applies the settings at once, then lowers the flag
	/// after changingLevelTime.
	/// </summary>
	public IEnumerator ApplyLevelDifficultyCoroutine(int lvl){
		blink = true;
		platformCreator.levelChange = true;

		ApplyLevelDifficulty (lvl);

		yield return new WaitForSeconds (changingLevelTime);

		platformCreator.levelChange = false;
	}

	/// <summary>
	/// True only when score lies in [r1, r2], both ends included, and level still equals
	/// actualLevel, the level the band is entered from. For example, score 150000 matches (100001,
	/// 200000, 0) at level 0 but no longer does once level is 1.
	/// </summary>
	bool ScoreRange(int r1, int r2, int actualLevel){
		if (score >= r1 && score <= r2 && actualLevel==level) {
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Runs one hide-and-show cycle of the level label and asks Update for another while
	/// levelChange is still up. With blinkingTime 1 and changingLevelTime 10, it repeats about five
	/// times.
	/// </summary>
	IEnumerator BlinkLevelText(){
		levelText.GetComponent<Text> ().enabled = false;
		yield return new WaitForSeconds (blinkingTime);
		levelText.GetComponent<Text> ().enabled = true;
		yield return new WaitForSeconds (blinkingTime);
		if (platformCreator.levelChange) {
			blink = true;
		}
	}

	/// <summary>
	/// Score and level labels change only while playing, so they freeze on pause and game over. The
	/// benji and collected labels update in every state, and level 10 shows as X.
	/// </summary>
	void UpdateText(){
		if (state== States.playing) {
			scoreText.text = "Score : " + score;
			if (level == 10) {
				levelText.text = "Level : " + "X";
			} else {
				levelText.text = "Level : " + level;
			}
		}
		benjisText.text = "x" + benjis;
		collectableText.text = "Collected : " + collected;
	}

	void UpdateSpeed(){
		// Each frame moves speed by a fraction deltaTime * 0.3 of the remaining gap, and Lerp
		// clamps that fraction, so speed approaches newSpeed without passing it. For example, a
		// deltaTime of 0.0333 closes 1% of a 4.5-to-5 gap, or 0.005, per frame.
		PlatformBehaviour.speed = Mathf.Lerp(PlatformBehaviour.speed, newSpeed, Time.deltaTime*speedTransitionSpeed);
	}

	/// <summary>
	/// Waits 5 scaled seconds, then builds the first stage without entering playing; points only
	/// start after StartNewGame.
	/// </summary>
	IEnumerator LaunchGame(){
		yield return new WaitForSeconds (5f);
		state = States.building;
		StartCoroutine( platformCreator.BuildStage(false));
	}

	/// <summary>
	/// Puts level one below lvl and score just below lvl's band, so the first FixedUpdate point
	/// makes LevelChecker enter lvl and apply its settings. For example, lvl 3 gives level 2 and
	/// score 300000, and one step later the score matches the (300001, 400000, 2) band.
	/// </summary>
	public void StartNewGame(int lvl){
		state = States.playing;
		startedTime = Time.time;
		startLevel = lvl;
		level = lvl-1;
		score = GiveAppropriateScore (lvl); 
		collected = 0;
	}

	/// <summary>
	/// Sets gameover first so scoring stops, then waits timeToEndGame scaled seconds before
	/// clearing the board.
	/// </summary>
	public IEnumerator EndGame(){
		state = States.gameover;
		ButtonBehaviour.state = ButtonBehaviour.States.gameover;
		TutorialManager.instance.ShowGameOver ();
		yield return new WaitForSeconds (timeToEndGame);
		platformCreator.DropPlatforms (true);
		StartCoroutine (fader.LoadGameover ());
		colorManager.SetColor (0);
		platformCreator.ResetActualShift ();

		// The best score and max level are compared before score and level are reset below. In the
		// other order, the comparisons would always see 0 and -1.
		if (score > playerSave.GetBestScore ()) {
			playerSave.ModifyBestScore (score);
		}
		score = 0;
		if (level > maxLevel) {
			maxLevel = level;
			playerSave.UpdateMaxLevel (maxLevel);
			fader.UpdateBackgroundVisibility ();
		}
		// Level returns to -1 and level 0 settings are applied directly. The next run therefore
		// starts from base speed and odds, and LevelChecker waits for a point before entering
		// level 0.
		level = -1;
		ApplyLevelDifficulty (0);
		StartCoroutine (CollectBenjis ());

	}

	/// <summary>
	/// Follows the same save-and-reset path as EndGame but without the delay or fade. It also
	/// resets the ball, drops platforms with false and sets the menu state.
	/// </summary>
	public void QuitGame(){
		ballB.ResetPosition ();
		platformCreator.DropPlatforms (false);
		state = States.menu;
		colorManager.SetColor (0);
		platformCreator.ResetActualShift ();

		if (score > playerSave.GetBestScore ()) {
			playerSave.ModifyBestScore (score);
		}
		score = 0;
		if (level > maxLevel) {
			maxLevel = level;
			playerSave.UpdateMaxLevel (maxLevel);
			fader.UpdateBackgroundVisibility ();
		}
		level = -1;
		ApplyLevelDifficulty (0);
		StartCoroutine (CollectBenjis ());
	}

	/// <summary>
	/// Every 10 collected counts as one unit, and every 5 units (50 collected) gives one benji and
	/// an animation. For example, 127 collected runs 12 units and gives 2 benjis; the 2 spare units
	/// and the 7 left over are lost when collected is set to 0. The total is saved once at the end.
	/// </summary>
	IEnumerator CollectBenjis(){
		int temp = 0;
		while (collected >= 10) {
			collected -= 10;
			temp++;
			if (temp == 5) {
				benjiAnimator.Animate (1);
				temp = 0;
				benjis++;
			}
			// A zero-second wait still yields until the next frame, so one unit is counted per
			// frame.
			yield return new WaitForSeconds (0f);
		}
		collected = 0;
		playerSave.ModifyBenjis (benjis);
	}

	/// <summary>
	/// Only changes state and leaves Time.timeScale as it is. FixedUpdate stops adding points and
	/// the score and level labels stop updating.
	/// </summary>
	public void PauseGame(){
		state = States.pause;
	}

	public void ResumeGame(){
		state = States.playing;
	}

	/// <summary>
	/// Replaces the cached benji count with PlayerSave's value; CollectBenjis later saves this
	/// cached count back.
	/// </summary>
	public void UpdateBenjis(){
		benjis = playerSave.GetBenjis ();
	}

	/// <summary>
	/// Start score for a chosen level is the score just below its band in LevelChecker: lvl * 100000
	/// for 0 to 11, then 2000000 for 12 and 2300000 to 2900000 for 13 to 19. Any other value gives 0.
	/// </summary>
	int GiveAppropriateScore(int lvl){
		// Each value is one below the lower bound of the LevelChecker band entered from level
		// lvl-1. The jump at level 12 follows that band, which starts at 2000001.
		switch (lvl) {
		case 0:
			return 0;
		case 1:
			return 100000;
		case 2:
			return 200000;
		case 3:
			return 300000;
		case 4:
			return 400000;
		case 5:
			return 500000;
		case 6:
			return 600000;
		case 7:
			return 700000;
		case 8:
			return 800000;
		case 9:
			return 900000;
		case 10:
			return 1000000;
		case 11:
			return 1100000;
		case 12:
			return 2000000;
		case 13:
			return 2300000;
		case 14:
			return 2400000;
		case 15:
			return 2500000;
		case 16:
			return 2600000;
		case 17:
			return 2700000;
		case 18:
			return 2800000;
		case 19:
			return 2900000;
		default:
			return 0;
		}
	}

	/// <summary>
	/// Bands are checked in order, and at most one branch fires per frame. Once a branch sets
	/// level, its own band no longer matches, so each transition fires once. Only levels 0, 1, 2
	/// and 10 also show a tutorial panel.
	/// </summary>
	void LevelChecker(){
		// Entering level 0 calls ApplyLevelDifficulty directly, so there is no levelChange window
		// and no blink.
		if (ScoreRange (1, 100000, -1)) {
			level = 0;
			ApplyLevelDifficulty (level);
			musicManager.PerformClipChange (level);
			TutorialManager.instance.ShowSlide();
		} else if (ScoreRange (100001, 200000, 0)) {
			level = 1;
			StartCoroutine (ApplyLevelDifficultyCoroutine (level));
			musicManager.PerformClipChange (level);
			TutorialManager.instance.ShowNextLevel ();
		} else if (ScoreRange (200001, 300000, 1)) {
			level = 2;
			StartCoroutine (ApplyLevelDifficultyCoroutine (level));
			musicManager.PerformClipChange (level);
			TutorialManager.instance.ShowSkills ();
		} else if (ScoreRange (300001, 400000, 2)) {
			level = 3;
			StartCoroutine (ApplyLevelDifficultyCoroutine (level));
			musicManager.PerformClipChange (level);
		} else if (ScoreRange (400001, 500000, 3)) {
			level = 4;
			StartCoroutine (ApplyLevelDifficultyCoroutine (level));
			musicManager.PerformClipChange (level);
		} else if (ScoreRange (500001, 600000, 4)) {
			level = 5;
			StartCoroutine (ApplyLevelDifficultyCoroutine (level));
			musicManager.PerformClipChange (level);
		} else if (ScoreRange (600001, 700000, 5)) {
			level = 6;
			StartCoroutine (ApplyLevelDifficultyCoroutine (level));
			musicManager.PerformClipChange (level);
		} else if (ScoreRange (700001, 800000, 6)) {
			level = 7;
			StartCoroutine (ApplyLevelDifficultyCoroutine (level));
			musicManager.PerformClipChange (level);
		} else if (ScoreRange (800001, 900000, 7)) {
			level = 8;
			StartCoroutine (ApplyLevelDifficultyCoroutine (level));
			musicManager.PerformClipChange (level);
		} else if (ScoreRange (900001, 1000000, 8)) {
			level = 9;
			StartCoroutine (ApplyLevelDifficultyCoroutine (level));
			musicManager.PerformClipChange (level);
		} else if (ScoreRange (1000001, 1100000, 9)) {
			level = 10;
			StartCoroutine (ApplyLevelDifficultyCoroutine (level));
			musicManager.PerformClipChange (level);
			TutorialManager.instance.ShowGameCompleted ();
		} else if (ScoreRange (1100001, 999999999, 10)) {
			level = 11;
			ApplyLevelDifficulty (level);
			musicManager.PerformClipChange (level);
		} else if (ScoreRange (2000001, 2300000, 11)) {
			level = 12;
			StartCoroutine (ApplyLevelDifficultyCoroutine (level));
			musicManager.PerformClipChange (level);
		} else if (ScoreRange (2300001, 2400000, 12)) {
			level = 13;
			StartCoroutine (ApplyLevelDifficultyCoroutine (level));
			musicManager.PerformClipChange (level);
		} else if (ScoreRange (2400001, 2500000, 13)) {
			level = 14;
			StartCoroutine (ApplyLevelDifficultyCoroutine (level));
			musicManager.PerformClipChange (level);
		} else if (ScoreRange (2500001, 2600000, 14)) {
			level = 15;
			StartCoroutine (ApplyLevelDifficultyCoroutine (level));
			musicManager.PerformClipChange (level);
		} else if (ScoreRange (2600001, 2700000, 15)) {
			level = 16;
			StartCoroutine (ApplyLevelDifficultyCoroutine (level));
			musicManager.PerformClipChange (level);
		} else if (ScoreRange (2700001, 2800000, 16)) {
			level = 17;
			StartCoroutine (ApplyLevelDifficultyCoroutine (level));
			musicManager.PerformClipChange (level);
		} else if (ScoreRange (2800001, 2900000, 17)) {
			level = 18;
			StartCoroutine (ApplyLevelDifficultyCoroutine (level));
			musicManager.PerformClipChange (level);
		} else if (ScoreRange (2900001, 3000000, 18)) {
			level = 19;
			StartCoroutine (ApplyLevelDifficultyCoroutine (level));
			musicManager.PerformClipChange (level);
		} else if (ScoreRange (3000001, 4000000, 19)) {
			level = 20;
			StartCoroutine (ApplyLevelDifficultyCoroutine (level));
			musicManager.PerformClipChange (level);
		}
	}

	void ApplyLevelDifficulty (int lvl){
        // Fires before the settings below change, so listeners read the previous level's values.
        OnLevelChanged.Invoke();

		PlatformCreator p = platformCreator;

		// Cases 0 to 10 set scoreFactor and the background bounce mode. Cases 11 to 21 leave both
		// at whatever the last applied level set. A lvl with no case only fires the event.
		switch (lvl) {
		case 0:
			// Only case 0 sets the platformRotator fields and chance_collectablePlus, so later
			// levels keep the values it leaves.
			newSpeed = 4.5f;
			scoreFactor = 25;
			p.chance_laneChange = 200;
			p.safeChange_lane = true;
			p.safeChange_shift = true;
			p.safeChange_both = true;
			p.partialShift = false;
			p.chance_shiftChange = 50;
			p.chance_empty = 50;
			p.chance_moving = 50;
			curveB.transitionSpeed = 0.5f;
			CurveBehaviour.instance.ChangeConfig (0);
			directionalLight.speed = -3f;
			p.chance_collectable = 300;
			p.chance_collectablePlus = 110;
			BackgroundBehaviour.bounceMode = BackgroundBehaviour.BounceMode.none;
            platformRotator.isRotate = false;
            platformRotator.rotationSpeed = 1f;
            platformRotator.isEarthquake = false;
            platformRotator.earthquakeResistence = 100;
			break;
		case 1:
			newSpeed = 5f;
			scoreFactor = 18;
			p.chance_laneChange = 1000;
			p.safeChange_lane = false;
			p.safeChange_shift = true;
			p.safeChange_both = true;
			p.partialShift = false;
			p.chance_shiftChange = 50;
			p.chance_empty = 50;
			p.chance_moving = 50;
			curveB.transitionSpeed = 0.05f;
			CurveBehaviour.instance.ChangeConfig (1);
			directionalLight.speed = -3f;
			p.chance_collectable = 300;
			BackgroundBehaviour.bounceMode = BackgroundBehaviour.BounceMode.none;
			break;
		case 2:
			newSpeed = 5f;
			scoreFactor = 16;
			p.chance_laneChange = 1000;
			p.safeChange_lane = true;
			p.safeChange_shift = true;
			p.safeChange_both = true;
			p.partialShift = false;
			p.chance_shiftChange = 110;
			p.chance_empty = 50;
			p.chance_moving = 50;
			curveB.transitionSpeed = 0.1f;
			CurveBehaviour.instance.ChangeConfig (2);
			directionalLight.speed = -3f;
			p.chance_collectable = 300;
			BackgroundBehaviour.bounceMode = BackgroundBehaviour.BounceMode.none;
			break;
		case 3:
			newSpeed = 5f;
			scoreFactor = 14;
			p.chance_laneChange = 2000;
			p.safeChange_lane = false;
			p.safeChange_shift = true;
			p.safeChange_both = true;
			p.partialShift = false;
			p.chance_shiftChange = 200;
			p.chance_empty = 50;
			p.chance_moving = 50;
			curveB.transitionSpeed = 0.03f;
			CurveBehaviour.instance.ChangeConfig (3);
			directionalLight.speed = -3f;
			p.chance_collectable = 300;
			BackgroundBehaviour.bounceMode = BackgroundBehaviour.BounceMode.none;
			break;
		case 4:
			newSpeed = 6f;
			scoreFactor = 12;
			p.chance_laneChange = 1000;
			p.safeChange_lane = false;
			p.safeChange_shift = true;
			p.safeChange_both = true;
			p.partialShift = false;
			p.chance_shiftChange = 2000;
			p.chance_empty = 50;
			p.chance_moving = 50;
			curveB.transitionSpeed = 0.1f;
			CurveBehaviour.instance.ChangeConfig(4);
			directionalLight.speed = -10f;
			p.chance_collectable = 300;
			BackgroundBehaviour.bounceMode = BackgroundBehaviour.BounceMode.none;
			break;
		case 5:
			newSpeed = 6f;
			scoreFactor = 10;
			p.chance_laneChange = 1500;
			p.safeChange_lane = false;
			p.safeChange_shift = true;
			p.safeChange_both = false;
			p.partialShift = false;
			p.chance_shiftChange = 160;
			p.chance_empty = 50;
			p.chance_moving = 50;
			curveB.transitionSpeed = 0.01f;
			CurveBehaviour.instance.ChangeConfig (5);
			directionalLight.speed = -3f;
			p.chance_collectable = 300;
			BackgroundBehaviour.bounceMode = BackgroundBehaviour.BounceMode.equalizer;
			BackgroundBehaviour.bounceFactor = 0.5f;
			break;
		case 6:
			newSpeed = 7f;
			scoreFactor = 9;
			p.chance_laneChange = 1500;
			p.safeChange_lane = false;
			p.safeChange_shift = true;
			p.safeChange_both = false;
			p.partialShift = true;
			p.chance_shiftChange = 110;
			p.chance_empty = 50;
			p.chance_moving = 50;
			curveB.transitionSpeed = 0.01f;
			CurveBehaviour.instance.ChangeConfig (6);
			directionalLight.speed = -3f;
			p.chance_collectable = 300;
			BackgroundBehaviour.bounceMode = BackgroundBehaviour.BounceMode.equalizer;
			BackgroundBehaviour.bounceFactor = 0.5f;
			break;
		case 7:
			newSpeed = 7f;
			scoreFactor = 8;
			p.chance_laneChange = 800;
			p.safeChange_lane = false;
			p.safeChange_shift = true;
			p.safeChange_both = true;
			p.partialShift = true;
			p.chance_shiftChange = 50;
			p.chance_empty = 142;
			p.chance_moving = 50;
			curveB.transitionSpeed = 0.1f;
			CurveBehaviour.instance.ChangeConfig (7);
			directionalLight.speed = -3f;
			p.chance_collectable = 300;
			BackgroundBehaviour.bounceMode = BackgroundBehaviour.BounceMode.x_delayed;
			BackgroundBehaviour.bounceFactor = 1.5f;
			break;
		case 8:
			newSpeed = 7f;
			scoreFactor = 7;
			p.chance_laneChange = 1000;
			p.safeChange_lane = false;
			p.safeChange_shift = false;
			p.safeChange_both = false;
			p.partialShift = true;
			p.chance_shiftChange = 115;
			p.chance_empty = 115;
			p.chance_moving = 50;
			curveB.transitionSpeed = 0.1f;
			CurveBehaviour.instance.ChangeConfig (8);
			directionalLight.speed = -15f;
			p.chance_collectable = 300;
			BackgroundBehaviour.bounceMode = BackgroundBehaviour.BounceMode.x_delayed;
			BackgroundBehaviour.bounceFactor = 3f;
			break;
		case 9:
			newSpeed = 7f;
			scoreFactor = 6;
			p.chance_laneChange = 1500;
			p.safeChange_lane = false;
			p.safeChange_shift = false;
			p.safeChange_both = false;
			p.partialShift = true;
			p.chance_shiftChange = 130;
			p.chance_empty = 115;
			p.chance_moving = 50;
			curveB.transitionSpeed = 0.08f;
			// Cases 9 and 10 set pingPongRate before calling ChangeConfigWithPingPong. Other
			// levels call ChangeConfig and leave pingPongRate as it was.
			curveB.pingPongRate = 20;
			CurveBehaviour.instance.ChangeConfigWithPingPong (9,0);
			directionalLight.speed = -50f;
			p.chance_collectable = 300;
			BackgroundBehaviour.bounceMode = BackgroundBehaviour.BounceMode.xz_delayed;
			BackgroundBehaviour.bounceFactor = 5f;
			break;
		case 10:
			newSpeed = 6.5f;
			scoreFactor = 5;
			p.chance_laneChange = 2500;
			p.safeChange_lane = false;
			p.safeChange_shift = false;
			p.safeChange_both = false;
			p.partialShift = true;
			p.chance_shiftChange = 400;
			p.chance_empty = 130;
			p.chance_moving = 50;
			curveB.transitionSpeed = 0.08f;
			curveB.pingPongRate = 20;
			CurveBehaviour.instance.ChangeConfigWithPingPong (10,1);
			directionalLight.speed = -15f;
			p.chance_collectable = 300;
			BackgroundBehaviour.bounceMode = BackgroundBehaviour.BounceMode.x_delayed;
			BackgroundBehaviour.bounceFactor = 1f;
			break;
		case 11:
			// Uses the same platform, curve and light values as case 0 but with newSpeed 9. Since
			// scoreFactor is not set here, scoring keeps the prior level's rate; after level 10
			// that is 10 points per step.
			newSpeed = 9f;
			p.chance_laneChange = 200;
			p.safeChange_lane = true;
			p.safeChange_shift = true;
			p.safeChange_both = true;
			p.partialShift = false;
			p.chance_shiftChange = 50;
			p.chance_empty = 50;
			p.chance_moving = 50;
			curveB.transitionSpeed = 0.5f;
			CurveBehaviour.instance.ChangeConfig (0);
			directionalLight.speed = -3f;
			p.chance_collectable = 300;
			break;
		case 12:
			newSpeed = 9f;
			p.chance_laneChange = 200;
			p.safeChange_lane = true;
			p.safeChange_shift = true;
			p.safeChange_both = true;
			p.partialShift = false;
			p.chance_shiftChange = 50;
			p.chance_empty = 50;
			p.chance_moving = 50;
			curveB.transitionSpeed = 0.5f;
			CurveBehaviour.instance.ChangeConfig (0);
			directionalLight.speed = -3f;
			p.chance_collectable = 300;
			break;
		case 13:
			newSpeed = 10f;
			p.chance_laneChange = 200;
			p.safeChange_lane = true;
			p.safeChange_shift = true;
			p.safeChange_both = true;
			p.partialShift = false;
			p.chance_shiftChange = 50;
			p.chance_empty = 50;
			p.chance_moving = 50;
			curveB.transitionSpeed = 0.5f;
			CurveBehaviour.instance.ChangeConfig (0);
			directionalLight.speed = -3f;
			p.chance_collectable = 300;
			break;
		case 14:
			newSpeed = 10f;
			p.chance_laneChange = 200;
			p.safeChange_lane = true;
			p.safeChange_shift = true;
			p.safeChange_both = true;
			p.partialShift = false;
			p.chance_shiftChange = 50;
			p.chance_empty = 50;
			p.chance_moving = 50;
			curveB.transitionSpeed = 0.5f;
			CurveBehaviour.instance.ChangeConfig (0);
			directionalLight.speed = -3f;
			p.chance_collectable = 300;
			break;
		case 15:
			// From level 15 on, the target speed drops to 4, below level 0's 4.5.
			newSpeed = 4f;
			p.chance_laneChange = 200;
			p.safeChange_lane = true;
			p.safeChange_shift = true;
			p.safeChange_both = true;
			p.partialShift = false;
			p.chance_shiftChange = 50;
			p.chance_empty = 50;
			p.chance_moving = 50;
			curveB.transitionSpeed = 0.5f;
			CurveBehaviour.instance.ChangeConfig (0);
			directionalLight.speed = -3f;
			p.chance_collectable = 300;
			break;
		case 16:
			newSpeed = 4f;
			p.chance_laneChange = 200;
			p.safeChange_lane = true;
			p.safeChange_shift = true;
			p.safeChange_both = true;
			p.partialShift = false;
			p.chance_shiftChange = 50;
			p.chance_empty = 50;
			p.chance_moving = 50;
			curveB.transitionSpeed = 0.5f;
			CurveBehaviour.instance.ChangeConfig (0);
			directionalLight.speed = -3f;
			p.chance_collectable = 300;
			break;
		case 17:
			newSpeed = 4f;
			p.chance_laneChange = 200;
			p.safeChange_lane = true;
			p.safeChange_shift = true;
			p.safeChange_both = true;
			p.partialShift = false;
			p.chance_shiftChange = 50;
			p.chance_empty = 50;
			p.chance_moving = 50;
			curveB.transitionSpeed = 0.5f;
			CurveBehaviour.instance.ChangeConfig (0);
			directionalLight.speed = -3f;
			p.chance_collectable = 300;
			break;
		case 18:
			newSpeed = 4f;
			p.chance_laneChange = 200;
			p.safeChange_lane = true;
			p.safeChange_shift = true;
			p.safeChange_both = true;
			p.partialShift = false;
			p.chance_shiftChange = 50;
			p.chance_empty = 50;
			p.chance_moving = 50;
			curveB.transitionSpeed = 0.5f;
			CurveBehaviour.instance.ChangeConfig (0);
			directionalLight.speed = -3f;
			p.chance_collectable = 300;
			break;
		case 19:
			newSpeed = 4f;
			p.chance_laneChange = 200;
			p.safeChange_lane = true;
			p.safeChange_shift = true;
			p.safeChange_both = true;
			p.partialShift = false;
			p.chance_shiftChange = 50;
			p.chance_empty = 50;
			p.chance_moving = 50;
			curveB.transitionSpeed = 0.5f;
			CurveBehaviour.instance.ChangeConfig (0);
			directionalLight.speed = -3f;
			p.chance_collectable = 300;
			break;
		case 20:
			newSpeed = 4f;
			p.chance_laneChange = 200;
			p.safeChange_lane = true;
			p.safeChange_shift = true;
			p.safeChange_both = true;
			p.partialShift = false;
			p.chance_shiftChange = 50;
			p.chance_empty = 50;
			p.chance_moving = 50;
			curveB.transitionSpeed = 0.5f;
			CurveBehaviour.instance.ChangeConfig (0);
			directionalLight.speed = -3f;
			p.chance_collectable = 300;
			break;
		case 21:
			newSpeed = 4f;
			p.chance_laneChange = 200;
			p.safeChange_lane = true;
			p.safeChange_shift = true;
			p.safeChange_both = true;
			p.partialShift = false;
			p.chance_shiftChange = 50;
			p.chance_empty = 50;
			p.chance_moving = 50;
			curveB.transitionSpeed = 0.5f;
			CurveBehaviour.instance.ChangeConfig (0);
			directionalLight.speed = -3f;
			p.chance_collectable = 300;
			break;
		}
	}
}
