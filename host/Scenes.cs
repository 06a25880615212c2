// The "level" scene, built in code: what the Unity scene holds, with the serialized fields set
// as the inspector sets them (private ones by reflection).
using System.Linq;
using System.Reflection;
using Assets.Scripts.UI;
using SonicBloom.Koreo;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public partial class Game
{
    /// <summary>
    /// Looks the field up on the object's runtime type, public or private. A name that isn't there
    /// gives null, and SetValue then throws.
    /// </summary>
    private static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

    private static GameObject Make(string name, Vector3 position, Transform parent = null, string tag = "Untagged")
    {
        // The tag is set first and the parent last, so the given position is the world position.
        GameObject o = new GameObject(name) { tag = tag };
        o.transform.position = position;
        o.transform.parent = parent;
        return o;
    }

    private static Collider Box(GameObject o, Vector3 size, bool trigger = false)
    {
        Collider c = o.AddComponent<Collider>();
        c.size = size;
        c.isTrigger = trigger;
        return c;
    }

    private GameObject Panel(string name)
    {
        // Every panel sits at z -40 and is registered so that Print can report it when active.
        GameObject panel = Make(name, new Vector3(0, 0, -40));
        panels.Add(panel);
        return panel;
    }

    // Each button has a place of its own on the UI plane, so that taps never overlap.
    private GameObject Button(GameObject panel, string id, Text log, float z = -50)
    {
        buttonCount++;
        // The counter is raised first, so the first button sits at (110, 100) and the 23rd at
        // (130, 120). This point is where Run taps.
        GameObject o = Make("button " + id, new Vector3(100 + buttonCount % 10 * 10, 100 + buttonCount / 10 * 10, z), panel?.transform);
        Box(o, new Vector3(8, 8, 1));
        ButtonBehaviour b = o.AddComponent<ButtonBehaviour>();
        b.id = id;
        b.log = log;
        buttons.Add(b);
        return o;
    }

    private Text Label(string name, GameObject parent = null, bool enabled = true)
    {
        // Registered so Print shows it once it is enabled and has non-empty text.
        Text t = Make(name, Vector3.zero, parent?.transform).AddComponent<Text>();
        t.enabled = enabled;
        texts.Add(t);
        return t;
    }

    private static AudioSource Sound(string name, Transform parent, bool mute = false)
    {
        AudioSource a = Make(name, Vector3.zero, parent).AddComponent<AudioSource>();
        a.mute = mute;
        return a;
    }

    private static GameObject Prefab(string name, string tag, Vector3 size, bool trigger, bool collectable)
    {
        // The tag tells the orb kinds apart, matching the tags BallBehaviour checks.
        GameObject o = Make(name, Vector3.zero, null, tag);
        Box(o, size, trigger);
        o.AddComponent<PlatformBehaviour>().isCollectable = collectable;
        Engine.MakePrefab(o);
        return o;
    }

    private void BuildLevel()
    {
        // Rebuilding the level clears the previous lists and resets the counter, so button
        // positions start over.
        panels.Clear();
        buttons.Clear();
        texts.Clear();
        buttonCount = 0;

        // UI: one panel a screen, the HUD, the tutorials and the texts.
        Text menuLog = Label("menu log");
        // stateLog goes to LevelManager, and menuLog goes to every button.
        Text stateLog = Label("state log");
        Text info = Label("info");
        GameObject main = Panel("main");
        foreach (string id in new[] { "play", "settings", "leaderboard" }) Button(main, id, menuLog);
        GameObject background = Panel("level selection");
        GameObject benjisBar = Panel("benjis bar");
        Text benjisText = Label("benjis", benjisBar);
        Button(benjisBar, "benjis", menuLog);
        GameObject[] pages = { Panel("level selection 1"), Panel("level selection 2") };
        levelBackgrounds = new GameObject[20];
        for (int i = 0; i < 20; i++)
        {
            // Levels 0..9 go on the first page and 10..19 on the second; button ids are the level
            // numbers.
            GameObject level = Button(pages[i / 10], i.ToString(), menuLog);
            // Each level button gets a child marker that Fader switches on when the level is
            // unlocked.
            levelBackgrounds[i] = Make("level " + i + " unlocked", Vector3.zero, level.transform);
        }
        Button(pages[0], "+", menuLog);
        // Several buttons share the id "back", and tap chooses whichever one is visible.
        Button(pages[0], "back", menuLog);
        Button(pages[1], "-", menuLog);
        Button(pages[1], "back", menuLog);
        GameObject moreBenjis = Panel("more benjis");
        foreach (string id in new[] { "watch ad", "buy", "back" }) Button(moreBenjis, id, menuLog);
        GameObject store = Panel("store");
        foreach (string id in new[] { "buy benjis", "back" }) Button(store, id, menuLog);
        GameObject settings = Panel("settings");
        foreach (string id in new[] { "jump", "down", "music", "fx", "graphics", "reset tutorials", "back" }) Button(settings, id, menuLog);
        // Made in the same order as settingFields below, which pairs them by index.
        Text[] settingTexts = new[] { "jump", "down", "music", "fx", "graphics" }.Select(n => Label(n + " setting", settings)).ToArray();
        GameObject leaderBoard = Panel("leaderboard");
        foreach (string id in new[] { "login", "logout", "back" }) Button(leaderBoard, id, menuLog);
        GameObject pause = Panel("pause");
        foreach (string id in new[] { "resume", "quit", "settings" }) Button(pause, id, menuLog);
        GameObject gameOver = Panel("game over");
        foreach (string id in new[] { "retry", "main menu", "level selection" }) Button(gameOver, id, menuLog);
        GameObject hud = Panel("hud");
        Text score = Label("score", hud), levelText = Label("level", hud), collected = Label("collected", hud);
        Button(hud, "pause", menuLog);
        Image cover = Make("cover", Vector3.zero).AddComponent<Image>();
        // Thirteen tutorial images start disabled, so none shows until something enables one.
        tutorials = Enumerable.Range(0, 13).Select(i => Make("tutorial " + i, Vector3.zero).AddComponent<Image>()).ToArray();
        foreach (Image t in tutorials) t.enabled = false;
        // This button has no panel and a lower z than any other "back", so it is chosen whenever
        // it is visible.
        GameObject tutorialBack = Button(null, "back", menuLog, -60);
        // Starts disabled with fixed text and is handed to NewBenjiAnimation below.
        Text plusOne = Label("new benji", null, false);
        plusOne.text = "+1";
        Text notEnough = Label("not enough benjis", null, false);
        notEnough.text = "Not enough benjis!";

        // The managers, in the order of their scripts' execution.
        PlayerSave playerSave = Make("Player Save", Vector3.zero).AddComponent<PlayerSave>();
        Koreographer koreographer = Make("Koreographer", Vector3.zero).AddComponent<Koreographer>();
        // Four "beat" events at 0, 0.5, 1.0 and 1.5 s, the ID that both music listeners register
        // for.
        for (int i = 0; i < 4; i++) koreographer.events.Add(new KoreographyEvent { eventID = "beat", time = i * 0.5f });
        GameObject music = Make("Music", Vector3.zero);
        MusicManager musicManager = music.AddComponent<MusicManager>();
        music.AddComponent<CollectibleEventListener>().eventID = "beat";
        musicManager.eventID = "beat";
        // Layers 0..9 start muted; index 10, the jingle, does not.
        layers = Enumerable.Range(0, 11).Select(i => Sound(i < 10 ? "layer " + i : "jingle", music.transform, i < 10)).ToArray();
        Set(musicManager, "audioSource", layers);
        Set(musicManager, "collectableSource", Sound("collect", music.transform));
        Set(musicManager, "collectableSuperSource", Sound("collect super", music.transform));
        Set(musicManager, "collectableUltraSource", Sound("collect ultra", music.transform));
        Set(musicManager, "grantedBenjisSource", Sound("benji granted", music.transform));
        Set(musicManager, "notEnoughBenjisClip", Sound("not enough benjis", music.transform));
        GameObject menuSound = Make("menu sound", Vector3.zero);
        // The menu sound is a prefab with playOnAwake, so MusicManager is given the object rather
        // than a source.
        menuSound.AddComponent<AudioSource>().playOnAwake = true;
        Engine.MakePrefab(menuSound);
        Set(musicManager, "menuSound", menuSound);

        GameSettings gameSettings = Make("Game Settings", Vector3.zero).AddComponent<GameSettings>();
        string[] settingFields = { "jumpText", "downText", "musicText", "fxText", "graphicsText" };
        for (int i = 0; i < 5; i++) Set(gameSettings, settingFields[i], settingTexts[i]);

        LevelManager levelManager = Make("Level Manager", Vector3.zero).AddComponent<LevelManager>();
        levelManager.OnLevelChanged = new UnityEvent();
        levelManager.log = stateLog;
        levelManager.scoreText = score;
        levelManager.levelText = levelText;
        levelManager.collectableText = collected;
        levelManager.benjisText = benjisText;

        TutorialManager tutorialManager = Make("Tutorial Manager", Vector3.zero).AddComponent<TutorialManager>();
        Set(tutorialManager, "tutorials", tutorials);
        Set(tutorialManager, "cheat", Make("cheat", Vector3.zero));

        Make("Purchase Manager", Vector3.zero).AddComponent<PurchaseManager>();
        // Level i costs i × 10 benjis: level 0 is free, level 5 costs 50 and level 19 costs 190.
        Set(Make("Banker", Vector3.zero).AddComponent<Banker>(), "prices", Enumerable.Range(0, 20).Select(i => i * 10).ToArray());
        Make("Ad Manager", Vector3.zero).AddComponent<AdManager>();
        Set(Make("FB Manager", Vector3.zero).AddComponent<GS.FBManager>(), "infoText", info);

        Fader fader = Make("Fader", Vector3.zero).AddComponent<Fader>();
        // The two arrays are parallel by index, and the fader's uiText field gets the HUD panel.
        string[] panelFields = { "main", "levelSelectionBackground", "benjisBar", "levelSelection1", "levelSelection2", "moreBenjis", "store", "settings", "leaderBoard", "pause", "gameOver", "uiText" };
        GameObject[] panelObjects = { main, background, benjisBar, pages[0], pages[1], moreBenjis, store, settings, leaderBoard, pause, gameOver, hud };
        for (int i = 0; i < panelFields.Length; i++) Set(fader, panelFields[i], panelObjects[i]);
        Set(fader, "tutorialBackButton", tutorialBack);
        Set(fader, "cover", cover);
        Set(fader, "levelBackgrounds", levelBackgrounds);

        // Only two colors, so ColorManager.SetColor accepts just IDs 0 and 1.
        Set(Make("Color Manager", Vector3.zero).AddComponent<ColorManager>(), "colors", new[] { new Color(0.1f, 0.1f, 0.2f), new Color(0.3f, 0.1f, 0.3f) });
        NewBenjiAnimation animation = Make("New Benji Animation", Vector3.zero).AddComponent<NewBenjiAnimation>();
        Set(animation, "newBenji", plusOne);
        Set(animation, "notEnoughBenjis", notEnough);

        // The track, the world around it and the ball.
        GameObject track = Make("Track", Vector3.zero);
        PlatformCreator creator = track.AddComponent<PlatformCreator>();
        track.AddComponent<PlatformRotator>();
        // The platform is 2 long in z, the same as a row in Rows, and its top sits 0.1 above its
        // centre.
        Set(creator, "platform", Prefab("platform", "Untagged", new Vector3(1.4f, 0.2f, 2f), false, false));
        Set(creator, "collectable", Prefab("orb", "Collectable", new Vector3(0.5f, 0.5f, 0.5f), true, true));
        Set(creator, "collectableSuper", Prefab("super orb", "CollectableSuper", new Vector3(0.5f, 0.5f, 0.5f), true, true));
        Set(creator, "collectableUltra", Prefab("ultra orb", "CollectableUltra", new Vector3(0.5f, 0.5f, 0.5f), true, true));
        // x cycles -1, 0, 1 and y rises 0.5 every three configs: config 4 is (0, 0.5, 0) and
        // config 10 is (0, 1.5, 0).
        Set(Make("World", Vector3.zero).AddComponent<CurveBehaviour>(), "configs", Enumerable.Range(0, 11).Select(i => new Vector3(i % 3 - 1, i / 3 * 0.5f, 0)).ToArray());
        Set(levelManager, "directionalLight", Make("Directional Light", Vector3.zero).AddComponent<LightRotator>());
        // Four backgrounds at x -6, -2, 2 and 6, below the track and spaced along z from 20 to 35.
        for (int i = 0; i < 4; i++) Make("background " + i, new Vector3(i * 4 - 6, -4, 20 + i * 5)).AddComponent<BackgroundBehaviour>();
        // The Destroyer is a wide trigger wall behind the ball; the Ground is a solid plane far
        // ahead.
        Box(Make("Destroyer", new Vector3(0, 0, -8), null, "Destroyer"), new Vector3(20, 20, 1), true);
        Box(Make("Ground", new Vector3(0, 0, 500), null, "Ground"), new Vector3(10000, 10000, 1));
        // Height 0.35 is the ball radius 0.25 plus a platform's half height 0.1, so the ball rests
        // on a platform at y 0.
        GameObject ball = Make("Ball", new Vector3(0, 0.35f, 0));
        Box(ball, new Vector3(0.5f, 0.5f, 0.5f), true);
        ball.AddComponent<BallBehaviour>();
        // The camera sits at z -100, in front of every UI plane.
        GameObject camera = Make("Main Camera", new Vector3(0, 0, -100), null, "MainCamera");
        camera.AddComponent<Camera>();
        camera.AddComponent<TouchBehaviour>();
    }
}
