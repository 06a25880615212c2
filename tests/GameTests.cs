// One test for each thing the game does, driven through the start program's scenes and commands,
// then the rules those rest on. The scripts share static state, so the tests run one at a time.
using System;
using System.IO;
using System.Linq;
using Facebook.Unity;
using SonicBloom.Koreo;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// xUnit builds a new instance for every test, so each test gets its own save file and its own
/// Game; statics such as Input.acceleration and UnityPurchasing.paying outlive a test, so the
/// constructor and Dispose put them back.
/// </summary>
public class GameTests : IDisposable
{
    /// <summary>
    /// A new file name per instance keeps one test's saves out of the next.
    /// </summary>
    private readonly string prefs = Path.Combine(Path.GetTempPath(), "runner-test-" + Guid.NewGuid() + ".txt");
    private Game game;

    public GameTests()
    {
        // PlayerPrefs reads its file again when this path changes, so the Game built next loads
        // this test's save.
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
        // Acceleration is static, so a tilt from an earlier test would still be felt without this.
        Input.acceleration = Vector3.zero;
    }

    public void Dispose()
    {
        File.Delete(prefs);
        // Resetting the static paying flag keeps later tests' purchases failing.
        UnityPurchasing.paying = false;
    }

    // A save as PlayerSave writes it; every tutorial played unless told otherwise.
    private void Save(int benjis = 30, string unlocks = "10000000000000000000", string tutorials = "1111111111111") =>
        File.WriteAllLines(prefs, new[] { "Initialized=1", "BS=0", "Benjis=" + benjis, "Unlocks=" + unlocks, "Tutorials=" + tutorials, "Jump=1", "Down=1", "Music=1", "Fx=1", "Graphics=1" });

    /// <summary>
    /// Returns the text between the key's '=' and any next '='; First throws when the key is not in
    /// the file.
    /// </summary>
    private string Saved(string key) => File.ReadAllLines(prefs).First(l => l.StartsWith(key + "=")).Split('=')[1];

    /// <summary>
    /// Runs the commands in order and returns only the last one's output; ToList makes every
    /// command run before Last picks it.
    /// </summary>
    private string Run(params string[] commands) => commands.Select(game.Run).ToList().Last();

    private string Start()
    {
        game = new Game();
        // Three seconds passes the intro, which the first test shows gives way to the main menu
        // between two and three seconds.
        return game.Run("wait 3");
    }

    private static Vector3 Ball => BallBehaviour.instance.transform.position;

    // A run of level 0 on a track that stays straight, flat and whole.
    private PlatformCreator StraightRun()
    {
        Save();
        Start();
        Run("tap play", "tap 0", "wait 0.2");
        PlatformCreator track = PlatformCreator.instance;
        track.chance_laneChange = track.chance_shiftChange = track.chance_empty = track.chance_moving = track.chance_collectable = 0;
        return track;
    }

    [Fact]
    public void Start_BuildsTheStageAndShowsTheMainMenuAfterTheIntro()
    {
        Save();
        game = new Game();
        // At two seconds the splash is up with no panel listed; one second later the main menu
        // shows.
        string intro = game.Run("wait 2");
        Assert.Contains("panels: \n", intro);
        Assert.Contains("Menu : splash", intro);
        string menu = game.Run("wait 1");
        Assert.Contains("panels: main\nbuttons: play | settings | leaderboard\n", menu);
        Assert.Contains("state : menu", menu);
        Assert.Contains("track: ", menu);
    }

    [Fact]
    public void Menus_GoWhereTheStateAndTheButtonSay()
    {
        Save();
        Start();
        // Each tap is checked for the panels it leaves: + and - page the level selection, and back
        // steps up one panel at a time.
        Assert.Contains("panels: level selection, benjis bar, level selection 1\n", Run("tap play"));
        Assert.Contains("panels: level selection, benjis bar, level selection 2\n", Run("tap +"));
        Assert.Contains("panels: level selection, benjis bar, level selection 1\n", Run("tap -"));
        Assert.Contains("panels: level selection, more benjis\n", Run("tap benjis"));
        Assert.Contains("panels: level selection, store\n", Run("tap buy"));
        Assert.Contains("panels: level selection, more benjis\n", Run("tap back"));
        Assert.Contains("panels: level selection, benjis bar, level selection 1\n", Run("tap back"));
        Assert.Contains("panels: main\n", Run("tap back"));
        // Back from page 2 still goes straight to the main menu.
        Assert.Contains("panels: main\n", Run("tap play", "tap +", "tap back"));
        Assert.Contains("panels: settings\n", Run("tap settings"));
        Assert.Contains("panels: main\n", Run("tap back"));
        Assert.Contains("panels: leaderboard\n", Run("tap leaderboard"));
        Assert.Contains("panels: main\n", Run("tap back"));
        // A button that is not shown gives an error line as output rather than an exception.
        Assert.StartsWith("error: no visible button 'resume'", Run("tap resume"));
    }

    [Fact]
    public void LevelAccess_StartsWhenPaidShowsShortBenjisAndIgnoresLockedLevels()
    {
        // 15 benjis, levels 0 to 3 unlocked, and every tutorial seen but index 11, which appears
        // with the first short-benjis message.
        Save(benjis: 15, unlocks: "11110000000000000000", tutorials: "1111111111101");
        Start();
        string shortOf = Run("tap play", "tap 2");
        Assert.Contains("not enough benjis: Not enough benjis!", shortOf);
        Assert.Contains("sounds: not enough benjis", shortOf);
        Assert.Contains("tutorial: 11", shortOf);
        // Level 4 is locked, so tapping it only logs and leaves the level selection as it was.
        Assert.Contains("log: no access yet!", Run("tap back", "tap 4"));
        Assert.Contains("panels: level selection, benjis bar, level selection 1\n", Run("tap 4"));
        // Level 1 is paid from the 15 and the save then holds 5, so level 1 costs 10 here.
        Assert.Contains("panels: hud", Run("tap 1"));
        Assert.Equal("5", Saved("Benjis"));
    }

    [Fact]
    public void Run_ScoresFollowsTheLevelBandsAndBuildsTheTrackAhead()
    {
        Save();
        Start();
        string run = Run("tap play", "tap 0", "wait 1");
        Assert.Matches("score: Score : [1-9]", run);
        Assert.Contains("level: Level : 0", run);
        Assert.Contains("collected: Collected : 0", run);
        // A score of 100000 moves the run to level 1 within 0.1 s, setting the lane-change chance
        // to 1000 and flagging the track change.
        LevelManager.instance.score = 100000;
        string next = Run("wait 0.1");
        Assert.Equal(1, LevelManager.instance.level);
        Assert.DoesNotContain("level: Level", next);
        Assert.Equal(1000, PlatformCreator.instance.chance_laneChange);
        Assert.True(PlatformCreator.instance.levelChange);
        Run("wait 1");
        // After another second the track holds 15 to 60 platforms, reaching past z 36 ahead with
        // none left behind z -9.
        Assert.InRange(PlatformCreator.instance.presentPlatforms.Count, 15, 60);
        Assert.True(PlatformCreator.instance.presentPlatforms.Max(p => p.transform.position.z) > 36);
        Assert.True(PlatformCreator.instance.presentPlatforms.Min(p => p.transform.position.z) > -9);
    }

    [Fact]
    public void Ball_JumpsBySwipeOrTiltAsSetAndFallsOffTheLanes()
    {
        StraightRun();
        float ground = Ball.y;
        // A swipe up lifts the ball more than 0.1 above the ground; a second later it is back to 3
        // decimals.
        Run("swipe up");
        Assert.True(Ball.y > ground + 0.1f);
        Run("wait 1");
        Assert.Equal(ground, Ball.y, 3);
        // With jump switched to gyro, swipes stop jumping and a tilt along y starts a jump
        // instead.
        Run("key escape", "tap settings", "tap jump", "tap back", "tap resume", "wait 0.5");
        Run("swipe up");
        Assert.Equal(ground, Ball.y, 3);
        Run("tilt 0 1 0");
        Assert.True(Ball.y > ground + 0.1f);
        Run("tilt 0 0 0", "wait 1");
        // On this straight track a swipe left takes the ball to x -1.5, and a second later the
        // game-over menu is up.
        Assert.Contains("Menu : gameover", Run("swipe left", "wait 1"));
        Assert.Equal(-1.5f, Ball.x, 3);
    }

    [Fact]
    public void Pause_FreezesTheRunAndQuitSavesAndRebuilds()
    {
        Save();
        Start();
        Run("tap play", "tap 0", "wait 1");
        Assert.Contains("panels: pause, hud\n", Run("key escape"));
        // The score read while paused must not move through a second of waiting.
        int score = LevelManager.instance.score;
        Run("wait 1");
        Assert.Equal(score, LevelManager.instance.score);
        Assert.Contains("panels: settings, hud\n", Run("tap settings"));
        Assert.Contains("panels: pause, hud\n", Run("tap back"));
        Assert.Contains("state : playing", Run("tap resume"));
        // The HUD's pause button opens the same panel as Escape.
        Assert.Contains("panels: pause, hud\n", Run("tap pause"));
        // Quitting goes back to the main menu with a track listed, saves a best score above zero
        // under BS and plays the jingle.
        string quit = Run("tap quit", "wait 0.5");
        Assert.Contains("panels: main\n", quit);
        Assert.Contains("track: ", quit);
        Assert.True(int.Parse(Saved("BS")) > 0);
        Assert.Contains("music: jingle\n", quit);
    }

    [Fact]
    public void GameOver_AfterAFallOffersRetryMainMenuAndLevelSelection()
    {
        // Level 1 takes all 10 benjis, so a retry is refused until AddBenjis(10) pays for it,
        // after which the save reads 0.
        Save(benjis: 10, unlocks: "11000000000000000000");
        Start();
        string over = Run("tap play", "tap 1", "wait 1", "swipe left", "wait 3");
        Assert.Contains("panels: game over, hud\nbuttons: retry | main menu | level selection | pause\n", over);
        Assert.True(int.Parse(Saved("BS")) > 0);
        Assert.Contains("not enough benjis: Not enough benjis!", Run("tap retry"));
        Banker.instance.AddBenjis(10);
        Assert.Contains("state : playing", Run("tap retry", "wait 1"));
        Assert.Equal(1, LevelManager.instance.level);
        Assert.Equal(0, PlayerSave.instance.GetBenjis());
        // The retried run puts the ball back at x 0 above the ground.
        Assert.Equal(0f, Ball.x, 3);
        Assert.True(Ball.y > 0);
        // Each game-over button is tried by falling again with a swipe left or right.
        Assert.Contains("panels: main\n", Run("swipe right", "wait 3", "tap main menu"));
        Assert.Contains("panels: level selection, benjis bar, level selection 1\n", Run("tap play", "tap 0", "wait 1", "swipe left", "wait 3", "tap level selection"));
    }

    [Fact]
    public void Orbs_AreCollectedWithTheirSounds()
    {
        // With every row given orbs, six seconds of level 0 collect between 1 and 40 and play the
        // collect sound.
        PlatformCreator track = StraightRun();
        track.chance_collectable = 10000;
        track.chance_collectablePlus = 0;
        string normal = Run("wait 6");
        Assert.InRange(LevelManager.instance.collected, 1, 40);
        Assert.Contains("sounds: collect", normal);
        // Making every orb the plus kind plays the ultra sound and adds at least 10 in the next
        // six seconds.
        track.chance_collectablePlus = 10000;
        int before = LevelManager.instance.collected;
        Assert.Contains("collect ultra", Run("wait 6"));
        Assert.True(LevelManager.instance.collected >= before + 10);
    }

    [Fact]
    public void CollectedOrbs_BecomeOneBenjiForEveryFifty()
    {
        Save();
        Start();
        Run("tap play", "tap 0", "wait 0.5");
        // 137 orbs pay 137 / 50 = 2 whole benjis when the run is quit, so 30 becomes 32.
        LevelManager.instance.collected = 137;
        string paid = Run("key escape", "tap quit", "wait 0.5");
        Assert.Equal("32", Saved("Benjis"));
        Assert.Contains("new benji: +1", paid);
        Assert.Contains("benji granted", paid);
        Run("tap play", "tap 0", "wait 0.5");
        // 49 orbs make no whole fifty, and the 37 left from the first run is not carried, since 37
        // + 49 would pass 50; the 32 stays.
        LevelManager.instance.collected = 49;
        Run("key escape", "tap quit", "wait 0.5");
        Assert.Equal("32", Saved("Benjis"));
    }

    [Fact]
    public void MoreBenjis_AdsPayTheStoreAnswersUnpaidUnlessSetToPay()
    {
        Save();
        Start();
        // An ad adds 10, so 30 becomes 40; the 200-benji purchase fails while paying is false and
        // goes through once it is set.
        Assert.Contains("info: You earned 10 Benjis!", Run("tap play", "tap benjis", "tap watch ad"));
        Assert.Equal("40", Saved("Benjis"));
        Assert.Contains("info: Transaction failed!", Run("tap buy", "tap buy benjis"));
        Assert.Equal("40", Saved("Benjis"));
        UnityPurchasing.paying = true;
        Assert.Contains("info: You bought 200 Benjis!", Run("tap buy benjis"));
        Assert.Equal("240", Saved("Benjis"));
        // These purchase calls are only checked for logging no error.
        PurchaseManager.instance.RestorePurchases();
        PurchaseManager.instance.BuyNonConsumable();
        PurchaseManager.instance.BuySubscription();
        Assert.DoesNotContain("Error", Run("wait 0.1"));
        // A fall in level 0 afterwards leaves the 240 as it was.
        Run("tap back", "tap back", "tap 0", "wait 1", "swipe left", "wait 3");
        Assert.Equal("240", Saved("Benjis"));
    }

    [Fact]
    public void Settings_FlipTakeEffectAndOutlastARestart()
    {
        Save();
        Start();
        Run("tap settings");
        // Each setting shows its new value at once; low graphics sets quality level 0, music off
        // empties the music line and fx off drops the sounds line.
        Assert.Contains("jump setting: Jump : gyro", Run("tap jump"));
        Assert.Contains("down setting: Down : gyro", Run("tap down"));
        Assert.Contains("graphics setting: Graphics : low", Run("tap graphics"));
        Assert.Equal(0, QualitySettings.qualityLevel);
        string off = Run("tap music");
        Assert.Contains("music setting: Music : off", off);
        Assert.Contains("music: \n", off);
        Assert.Contains("music: jingle\n", Run("tap music"));
        string silent = Run("tap fx");
        Assert.Contains("fx setting: Fx : off", silent);
        Assert.DoesNotContain("sounds:", silent);
        Run("tap reset tutorials");
        // Reset writes all 13 tutorial flags as 0.
        Assert.Equal("0000000000000", Saved("Tutorials"));
        // Music is turned off again before the restart, so the new Game must read jump gyro, fx
        // off and music off from the save.
        Run("tap music");
        game = new Game();
        string restarted = Run("wait 3", "tap settings");
        Assert.Contains("Jump : gyro", restarted);
        Assert.Contains("Fx : off", restarted);
        Assert.Contains("music: \n", restarted);
    }

    [Fact]
    public void Leaderboard_LogsInAndOutWithFacebook()
    {
        Save();
        Start();
        // Login and logout go through FB; logout also returns to the main menu.
        Assert.Contains("info: Logged in to Facebook", Run("tap leaderboard", "tap login"));
        Assert.True(FB.IsLoggedIn);
        string logout = Run("tap logout");
        Assert.Contains("info: Logged out of Facebook", logout);
        Assert.Contains("panels: main\n", logout);
        Assert.False(FB.IsLoggedIn);
    }

    [Fact]
    public void Tutorials_StopTimeChainShowOnceAndAgainAfterAReset()
    {
        // With all 13 tutorials unseen, two chain on the level selection with time stopped at
        // scale 0 and three more on the first run; each back closes one.
        Save(tutorials: "0000000000000");
        Start();
        string welcome = Run("tap play", "wait 1");
        Assert.Contains("tutorial: 0", welcome);
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("tutorial: 1", Run("tap back"));
        string closed = Run("tap back");
        Assert.DoesNotContain("tutorial:", closed);
        Assert.Contains("buttons: benjis | 0 | 1 | 2 | 3 | 4 | 5 | 6 | 7 | 8 | 9 | + | back\n", closed);
        Assert.Contains("tutorial: 2", Run("tap 0", "wait 1"));
        Assert.Contains("tutorial: 3", Run("tap back"));
        Assert.Contains("tutorial: 4", Run("tap back"));
        Assert.DoesNotContain("tutorial:", Run("tap back"));
        // A restart reads them as seen, so none shows until Reset tutorials in settings clears
        // them.
        game = new Game();
        Assert.DoesNotContain("tutorial:", Run("wait 3", "tap play", "wait 1"));
        Run("tap back", "tap settings", "tap reset tutorials", "tap back");
        Assert.Contains("tutorial: 0", Run("tap play", "wait 1"));
    }

    [Fact]
    public void Saves_BenjisBestScoreAndUnlocksOutlastARestart()
    {
        Save();
        Start();
        Run("tap play", "tap 0", "wait 0.5");
        // 100000 in level 0 unlocks level 1 and 50 orbs give one benji, so 30 becomes 31; the fall
        // ends the run and saves both before the restart.
        LevelManager.instance.score = 100000;
        Run("wait 0.2");
        LevelManager.instance.collected = 50;
        Run("swipe left", "wait 3");
        game = new Game();
        string again = Run("wait 3", "tap play");
        Assert.Contains("unlocked: 0 1\n", again);
        Assert.Contains("benjis: x31", again);
        Assert.True(int.Parse(Saved("BS")) > 100000);
    }

    [Fact]
    public void Music_LayersChangeOnTheBeatAndTheCollectSoundWaitsForIt()
    {
        Save();
        Start();
        // Layers change only on a Koreographer beat: with the events removed, level 1's layer and
        // the ready collect sound both wait, and restoring the events releases both within 0.6 s.
        Run("tap play", "tap 0", "wait 1");
        Assert.Contains("music: layer 0 jingle\n", Run("wait 0.1"));
        var beats = Koreographer.Instance.events.ToList();
        Koreographer.Instance.events.Clear();
        LevelManager.instance.score = 100000;
        MusicManager.instance.SetCollectableSoundReady();
        string waiting = Run("wait 1");
        Assert.Contains("music: layer 0 jingle\n", waiting);
        Assert.DoesNotMatch("sounds:.*collect", waiting);
        Koreographer.Instance.events.AddRange(beats);
        string beat = Run("wait 0.6");
        Assert.Contains("music: layer 0 layer 1 jingle\n", beat);
        Assert.Matches("sounds:.*collect", beat);
        // Quitting drops back to the jingle alone.
        Assert.Contains("music: jingle\n", Run("key escape", "tap quit"));
    }

    [Fact]
    public void DebugKeys_StartLevelZeroAddScoreAndCollected()
    {
        Save();
        Start();
        // The w key starts level 0 straight from the main menu.
        string started = Run("key w");
        Assert.Contains("panels: hud", started);
        Assert.Contains("state : playing", started);
        // With time stopped the score cannot grow on its own, so the +100 from x is the only
        // change.
        Time.timeScale = 0;
        int score = LevelManager.instance.score;
        Run("key x");
        Assert.Equal(score + 100, LevelManager.instance.score);
        Run("key c");
        Assert.Equal(4, LevelManager.instance.collected);
    }

    [Fact]
    public void LevelButtons_StartAtTheLevelsScoreAndLevelTenShowsX()
    {
        // 250 benjis and all 20 levels unlocked; after levels 10 and 12 are played, 30 are left.
        Save(benjis: 250, unlocks: new string('1', 20));
        Start();
        Run("tap play", "tap +", "tap 10", "wait 0.1");
        // Level 10's label shows X in place of the number, while level 12 shows 12.
        Assert.Equal("Level : X", LevelManager.instance.levelText.text);
        Run("key escape", "tap quit", "wait 1", "tap play", "tap +", "tap 12", "wait 0.1");
        Assert.Equal("Level : 12", LevelManager.instance.levelText.text);
        Assert.Equal(30, PlayerSave.instance.GetBenjis());
    }

    // The rows built from now on, each as the lanes of its platforms.
    private int[][] NewRows(float seconds)
    {
        // Platforms present before the wait are set aside so only those built during it count; a
        // row is the platforms sharing one z, lanes sorted low to high.
        var before = PlatformCreator.instance.presentPlatforms.ToList();
        Run("wait " + seconds);
        return PlatformCreator.instance.presentPlatforms.Except(before).GroupBy(p => p.transform.position.z)
            .Select(row => row.Select(p => (int)p.GetComponent<PlatformBehaviour>().lane).OrderBy(l => l).ToArray()).ToArray();
    }

    [Fact]
    public void Track_NewRowsFollowTheLevelsChances()
    {
        PlatformCreator track = StraightRun();
        // With lane changes forced, safe changes give rows of two neighbouring lanes, checked as a
        // lane gap of 1.
        track.chance_laneChange = 10000;
        track.safeChange_lane = true;
        int[][] kept = NewRows(0.5f);
        Assert.NotEmpty(kept);
        Assert.All(kept, row => Assert.Equal(1, row[1] - row[0]));
        track.safeChange_lane = false;
        // Unsafe changes give one platform per row, each in another lane than the row before it in
        // the list, which Skip(1).Zip pairs up.
        int[][] moved = NewRows(0.5f);
        Assert.All(moved, row => Assert.Single(row));
        Assert.All(moved.Skip(1).Zip(moved), pair => Assert.NotEqual(pair.First[0], pair.Second[0]));
        track.chance_laneChange = 0;
        // Forcing empty rows builds no new platforms, so no rows at all.
        track.chance_empty = 10000;
        Assert.Empty(NewRows(0.5f));
    }
}
