// Does the engine's part for the game: builds the "splash" and "level" scenes in code as the
// inspector would set them, runs frames (1/30 s each), turns typed commands into taps, swipes,
// tilt and keys, and prints the screen.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public partial class Game
{
    /// <summary>
    /// Filled by BuildLevel and read by Run and Print, so only what the level scene registered can
    /// be tapped or printed.
    /// </summary>
    private readonly List<GameObject> panels = new List<GameObject>();
    private readonly List<ButtonBehaviour> buttons = new List<ButtonBehaviour>();
    private readonly List<Text> texts = new List<Text>();
    /// <summary>
    /// These three stay null until the level scene is built; Print checks for null before using
    /// them.
    /// </summary>
    private Image[] tutorials;
    private GameObject[] levelBackgrounds;
    private AudioSource[] layers;
    /// <summary>
    /// Counts the buttons made so far; Button uses it to give each one its own tap point.
    /// </summary>
    private int buttonCount;

    public Game()
    {
        Engine.RegisterScene("splash", () => new GameObject("Scene Loader").AddComponent<SceneLoader>());
        Engine.RegisterScene("level", BuildLevel);
        Engine.LoadScene("splash");
        // The startup frames' log and sounds are dropped, so the first printed screen starts
        // clean.
        Frames(3);
        Engine.log.Clear();
        Engine.sounds.Clear();
    }

    public string Run(string command)
    {
        // Splitting into at most two parts keeps the rest of the line as one argument: "tilt 0 0.5
        // 0" gives "tilt" and "0 0.5 0". An empty line gives no words, so it falls to the help
        // text.
        string[] words = command.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string arg = words.Length > 1 ? words[1].Trim() : "";
        switch (words.FirstOrDefault())
        {
            case "tap":
                // When several visible buttons share an id, the lowest z wins. The tutorial back
                // button at z -60 therefore beats a panel's "back" at -50.
                ButtonBehaviour button = buttons.Where(b => Visible(b.GetComponent<Collider>()) && b.id == arg).OrderBy(b => b.transform.position.z).FirstOrDefault();
                if (button == null) return "error: no visible button '" + arg + "'\n";
                Vector2 at = new Vector2(button.transform.position.x, button.transform.position.y);
                // Each Touch runs a frame, so a tap takes three frames in all.
                Touch(TouchPhase.Began, at, at);
                Touch(TouchPhase.Ended, at, at);
                Frames(1);
                break;
            case "swipe":
                // The swipe starts away from the button area and moves 200 units, which is well
                // past the ball's swipe length. "left" ends at (-500, -300), and any unknown
                // argument swipes down.
                Vector2 from = new Vector2(-300, -300);
                Vector2 to = from + (arg == "left" ? new Vector2(-200, 0) : arg == "right" ? new Vector2(200, 0) : arg == "up" ? new Vector2(0, 200) : new Vector2(0, -200));
                Touch(TouchPhase.Began, from, from);
                Touch(TouchPhase.Moved, to, from);
                Touch(TouchPhase.Ended, to, to);
                break;
            case "tilt":
                float[] a = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(float.Parse).ToArray();
                Input.acceleration = new Vector3(a[0], a[1], a[2]);
                Frames(1);
                break;
            case "key":
                Engine.QueueKey(arg);
                Frames(1);
                break;
            case "wait":
                // Seconds become frames at 30 per second, so "wait 1.5" runs 45 frames.
                Frames((int)Math.Round(float.Parse(arg) * 30));
                break;
            default:
                return "commands: tap ID | swipe left|right|up|down | tilt X Y Z | key K | wait S | quit\n";
        }
        return Print();
    }

    private void Touch(TouchPhase phase, Vector2 position, Vector2 previous)
    {
        // deltaPosition is measured from the previous point, so the Moved touch carries the whole
        // swipe.
        Engine.QueueTouch(new Touch { phase = phase, position = position, rawPosition = position, deltaPosition = position - previous, deltaTime = Engine.FrameTime });
        Frames(1);
    }

    private static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Frame();
    }

    /// <summary>
    /// A component counts as visible only if it exists, is enabled and its object is active in the
    /// hierarchy.
    /// </summary>
    private static bool Visible(Behaviour b) => b != null && b.enabled && b.gameObject.activeInHierarchy;
    private static bool Visible(Collider c) => c != null && c.enabled && c.gameObject.activeInHierarchy;

    public string Print()
    {
        StringBuilder s = new StringBuilder();
        s.AppendLine("panels: " + string.Join(", ", panels.Where(p => p.activeInHierarchy).Select(p => p.name)));
        s.AppendLine("buttons: " + string.Join(" | ", buttons.Where(b => Visible(b.GetComponent<Collider>())).Select(b => b.id)));
        // Lists the indices 0..19 of levels whose "unlocked" marker is active.
        if (levelBackgrounds != null && levelBackgrounds.Any(l => l.activeInHierarchy))
            s.AppendLine("unlocked: " + string.Join(" ", Enumerable.Range(0, 20).Where(i => levelBackgrounds[i].activeInHierarchy)));
        foreach (Text t in texts.Where(t => Visible(t) && t.text != "")) s.AppendLine(t.name + ": " + t.text.Replace("\n", ", "));
        // Reports only the first visible tutorial image.
        if (tutorials != null && tutorials.Any(Visible)) s.AppendLine("tutorial: " + Array.FindIndex(tutorials, Visible));
        if (layers != null) s.AppendLine("music: " + string.Join(" ", layers.Where(l => l.isPlaying && !l.mute).Select(l => l.name)));
        if (Engine.sounds.Count > 0) s.AppendLine("sounds: " + string.Join(", ", Engine.sounds));
        PlatformCreator track = PlatformCreator.instance;
        if (track != null && track.presentPlatforms.Count > 0)
        {
            Vector3 ball = BallBehaviour.instance.transform.position;
            s.AppendLine($"track: {track.presentPlatforms.Count} platforms, bend {CurveBehaviour.instance.curve}, ball at {ball}, rows ahead: {Rows(track, ball.z)}");
        }
        foreach (string line in Engine.log) s.AppendLine("log: " + line);
        // Clearing these makes each print show only what happened since the previous one.
        Engine.log.Clear();
        Engine.sounds.Clear();
        return s.AppendLine().ToString();
    }

    // The next rows from the ball on: per lane '.' none, '=' at height 0, '+' above, '-' below,
    // 'm' moving, '*' an orb.
    private static string Rows(PlatformCreator track, float ballZ)
    {
        // Eight rows of three lanes, each starting with '.' for empty.
        char[][] rows = Enumerable.Range(0, 8).Select(_ => "...".ToCharArray()).ToArray();
        // Objects tagged as orbs are added from the scene, and because they come after the
        // platforms they overwrite them in a cell.
        IEnumerable<GameObject> all = track.presentPlatforms.Concat(Engine.Objects.Where(o => o.tag.StartsWith("Collectable")));
        foreach (GameObject p in all)
        {
            // Each row spans 2 units of z ahead of the ball. A platform at z 4.5 with the ball at
            // 0 gives floor(5.5 / 2) = row 2, and one 1 unit behind gives row 0.
            int row = (int)Math.Floor((p.transform.position.z - ballZ + 1) / 2);
            if (row < 0 || row >= rows.Length) continue;
            PlatformBehaviour b = p.GetComponent<PlatformBehaviour>();
            float y = p.transform.position.y;
            // With x at -1.5, 0 or 1.5 this gives lane 0, 1 or 2; anything further out is clamped
            // to an edge lane.
            int lane = Math.Clamp((int)Math.Round(p.transform.position.x / 1.5f) + 1, 0, 2);
            // The checks run in order: orb first, then moving, then height, using ±0.1 as the band
            // for height 0.
            rows[row][lane] = b.isCollectable ? '*' : b.direction != 0 ? 'm' : y > 0.1f ? '+' : y < -0.1f ? '-' : '=';
        }
        return string.Join(" ", rows.Select(r => new string(r)));
    }
}
