// The start: does the host's part that the scene files and the plug-ins do in the engine. It builds
// level 0, runs the frames, takes commands from standard input and prints what changed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Drives level 0 like a host would: Main feeds each input line to Command, Command turns it into a
/// message, key press or wait, and Run advances frames and reports only what changed since the last
/// report.
/// </summary>
public static class Example
{
    /// <summary>
    /// Each object's State string as of the last report; Run compares against it to print only new
    /// or changed objects, and Level0 replaces it so a rebuilt level's objects are not printed as
    /// destroyed.
    /// </summary>
    static Dictionary<GameObject, string> before = new Dictionary<GameObject, string>();
    /// <summary>
    /// Set by Level0 and printed first by the next Run, then cleared; Run drops empty lines, so it
    /// shows only after a level was built.
    /// </summary>
    static string loaded = "";

    public static void Main()
    {
        // Sets invariant culture as the default, which governs how the float coordinates in State
        // are written.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        Console.Write(Start());
        string line;
        // Stops at end of input or once Application.Quit has set QuitRequested, as escape in the
        // menu does.
        while (!Scene.QuitRequested && (line = Console.ReadLine()) != null)
            Console.Write(Command(line));
    }

    /// <summary>Opens level 0 and runs its first frame.</summary>
    public static string Start()
    {
        Scene.Open(Level0);
        return Run(Scene.FrameTime);
    }

    /// <summary>click NAME, tap NAME, select NAME WORD, escape or wait SECONDS.</summary>
    public static string Command(string line)
    {
        // Runs of spaces give no empty words, and a blank line returns "" without running a frame.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return "";
        var target = words.Length > 1 ? Find(words[1]) : null;
        // Any second word is taken as an object name except after wait, where it is seconds; so
        // "click panel" while the panel is hidden returns "no active panel".
        if (words.Length > 1 && words[0] != "wait" && target == null) return "no active " + words[1] + "\n";
        switch (words[0])
        {
            case "click": target.SendMessage("OnClick"); break;
            // The tap goes to the object named selection, not to the target, carrying the target
            // as the TapGesture's Selection; that object must itself be active for Find to return
            // it.
            case "tap": Find("selection").SendMessage("OnTap", new TapGesture { Selection = target }); break;
            // With only two words this case does not match and the help line is returned.
            case "select" when words.Length > 2: target.SendMessage("OnSelect", words[2]); break;
            // Press only stores the key; the frame run below moves it into keyDown, where
            // Input.GetKeyDown sees it for that one frame.
            case "escape": Scene.Press(KeyCode.Escape); break;
            // The frame count is rounded, so "wait 4" runs 40 frames and "wait 0.04" still runs
            // one; a non-number makes double.Parse throw FormatException.
            case "wait" when words.Length > 1: return Run(double.Parse(words[1], CultureInfo.InvariantCulture));
            default: return "commands: click NAME, tap NAME, select NAME WORD, escape, wait SECONDS\n";
        }
        // Every other command advances one frame so the scripts react before the report.
        return Run(Scene.FrameTime);
    }

    /// <summary>The first active object of that name whose collider, if it has one, is enabled.</summary>
    static GameObject Find(string name) =>
        Scene.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy && (o.collider == null || o.collider.enabled));

    static string Run(double seconds)
    {
        bool load = false;
        for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds / Scene.FrameTime)); i++) load = Scene.Frame();
        // When the last frame rebuilt the level, one more frame runs so the new objects get Awake
        // and Start before the report.
        if (load) Scene.Frame();
        var now = Scene.Objects.ToDictionary(o => o, State);
        var lines = new List<string> { loaded };
        // Lists objects that are new or whose State string differs, e.g. "panel: shown at (0, 5,
        // 0)".
        lines.AddRange(now.Where(p => !before.TryGetValue(p.Key, out var s) || s != p.Value).Select(p => p.Key.name + ": " + p.Value));
        // Objects in the last snapshot but gone now are reported as destroyed.
        lines.AddRange(before.Keys.Where(o => !now.ContainsKey(o)).Select(o => o.name + ": destroyed"));
        // Repeated events collapse into one line with a count, so two blip2 plays print "> sound
        // blip2 x2".
        lines.AddRange(Scene.Events.GroupBy(e => e).Select(g => "> " + g.Key + " x" + g.Count()));
        // Events, the snapshot and the level line are reset so the next report holds only later
        // changes.
        Scene.Events.Clear();
        before = now;
        loaded = "";
        return string.Concat(lines.Where(l => l != "").Select(l => l + "\n"));
    }

    /// <summary>
    /// "shown" or "hidden" comes from activeSelf, so a child of a hidden parent still reads shown.
    /// </summary>
    static string State(GameObject o)
    {
        var text = o.GetComponent<TextMesh>();
        return (o.activeSelf ? "shown" : "hidden") + " at " + o.transform.position
            + (text == null ? "" : " \"" + text.text + "\"")
            + (o.light == null ? "" : o.light.enabled ? " light on" : " light off");
    }

    /// <summary>
    /// The tag is set to the name, and the parent link only feeds activeInHierarchy; the position
    /// stays the one given.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        var o = new GameObject(name) { tag = name };
        o.transform.position = new Vector3(x, y, z);
        if (parent != null) o.transform.parent = parent.transform;
        return o;
    }

    static GameObject Hidden(GameObject o)
    {
        o.SetActive(false);
        return o;
    }

    static GameObject Sound(string name, GameObject parent)
    {
        var o = Make(name, parent);
        o.AddComponent<AudioSource>();
        return o;
    }

    static TextMesh Text(string name, GameObject parent, float y) => Make(name, parent, 0, y).AddComponent<TextMesh>();

    /// <summary>
    /// Top-level, with a collider so Raycast and Find see it, and an AudioSource that records plays
    /// under the object's own name.
    /// </summary>
    static GameObject Solid(string name, float x, float y)
    {
        var o = Sound(name, null);
        o.transform.position = new Vector3(x, y, 0);
        o.AddComponent<Collider>();
        return o;
    }

    /// <summary>
    /// Indexed by digit; gives the pad buttons their names and matches script fields named after
    /// digits.
    /// </summary>
    static readonly string[] digitWords = { "zero", "one", "two", "three", "four", "five", "six", "seven", "eight", "nine" };

    /// <summary>
    /// Level 0, menu objects first. The player's slots sit in a row at y = -10 and the code's at
    /// y = -20, each with its ray origin 5 units in front, apart from everything else.
    /// </summary>
    static void Level0()
    {
        var white = Make("white");
        var mm = Make("mm");
        var classic = Make("classic", null, 0, 2);
        var tictoc = Make("tictoc", null, 0, 1);
        var instructions = Make("instructions", null, 0, -1);
        var panel = Make("panel", null, 0, 5);
        Make("close", panel, 0, 4).AddComponent<closeinstructions>().panel = panel;
        // The close button is a child of the panel, so hiding the panel hides it as well.
        Hidden(panel);
        Make("rateme", null, 0, -2).AddComponent<rateme>();
        var greenparent = Make("greenparent");
        var game = Make("game");
        var menu = classic.AddComponent<onclick>();
        instructions.AddComponent<openinstructions>().panel = panel;

        var r = Make("defuse", game).AddComponent<rays>();
        r.gameObject.AddComponent<Collider>();
        r.timber = Text("timber", game, 3);
        r.wait = Text("wait", game, 2);
        r.bombdiffused = Text("bombdiffused", game, 2);
        r.diffusekits = Text("diffusekits", game, 4);
        r.bombnumbers = Text("bombnumbers", game, 5);
        r.gre = Text("gre", greenparent, 6);
        r.red = Text("red", greenparent, 7);
        r.blocker = Make("blocker", game);
        r.bdsound = Sound("bdsound", game);
        r.blip1 = Sound("blip1", game);
        r.blip2 = Sound("blip2", game);
        r.finaltick = Sound("finaltick", game);
        r.explosion = Sound("explosion", game);
        // One object is shared by both scripts through the chained assignment.
        r.GameOver = menu.GameOver = Make("GameOver", game);
        r.timesup = Make("timesup", game);
        r.repeat = Make("repeat", game);
        r.dknomore = Make("dknomore", game);
        r.bd = Make("bd", game);
        r.restart = Hidden(Make("restart", game));
        r.restart.AddComponent<restart>();
        r.white = menu.white = white;
        r.mm = menu.mm = mm;
        r.classic = menu.classic = classic;
        r.tictoc = menu.tictoc = tictoc;
        r.instruc = menu.instructions = instructions;
        r.game = menu.game = game;
        menu.greenparent = greenparent;

        var pad = Make("pad", game, 0, -5);
        pad.AddComponent<Animation>();
        // Buttons one to nine sit at x = -4 to 4 under the pad, so they are hidden whenever the
        // pad is.
        for (int d = 1; d <= 9; d++) Make(digitWords[d], pad, d - 5, -5);
        // Top-level, so it stays reachable while game or pad are hidden.
        var touch = Make("selection").AddComponent<selection>();
        touch.pad = pad;
        touch.pad_sound = Sound("pad_sound", game);

        // The star is built as a Solid and then taken out of the scene; each Instantiate copies
        // its AudioSource and Collider.
        r.stars = Scene.Prefab(Solid("star", 0, 0));
        // Digit prefabs are named "0" to "9", so a placed copy can be tapped as "tap 3".
        var digits = Enumerable.Range(0, 10).Select(d => Scene.Prefab(Solid("" + d, 0, 0))).ToArray();
        var bomb = Solid("bomb", 0, 8).AddComponent<bomb1>();
        // As the scene file does, each field named after a digit gets that digit's prefab.
        foreach (var script in new MonoBehaviour[] { touch, bomb })
            foreach (var field in script.GetType().GetFields().Where(f => digitWords.Contains(f.Name)))
                field.SetValue(script, digits[Array.IndexOf(digitWords, field.Name)]);

        r.spawn = new Transform[4];
        r.playercode = new Transform[4];
        r.pos = new Transform[4];
        r.code = new Transform[4];
        for (int i = 0; i < 4; i++)
        {
            // Both rows share x = 0, 2, 4, 6; playercode and code sit at z = -5, five units in
            // front of spawn and pos.
            r.spawn[i] = Make("spawn" + (i + 1), null, 2 * i, -10).transform;
            r.playercode[i] = Make("playercode" + (i + 1), null, 2 * i, -10, -5).transform;
            r.pos[i] = Make("pos" + (i + 1), null, 2 * i, -20).transform;
            r.code[i] = Make("code" + (i + 1), null, 2 * i, -20, -5).transform;
            // A star starts on each spawn slot.
            Solid("star", 2 * i, -10);
        }
        r.originalposition = Make("originalposition", null, 0, -30).transform;
        r.numbers = Enumerable.Range(1, 9).Select(d => Solid("number" + d, 0, -30)).ToArray();
        // Substring(6) drops "number", so number7 gets tag "7", which the tests read as the digit.
        foreach (var n in r.numbers) n.tag = n.name.Substring(6);

        var lamp = Make("light", null, 5, 8);
        lamp.AddComponent<Light>();
        lamp.AddComponent<blinking>();
        // Only active top-level objects are named, so children such as close and prefabs are left
        // out.
        loaded = "level 0: " + string.Join(" ", Scene.Objects.Where(o => o.activeSelf && o.transform.parent == null).Select(o => o.name));
        // The snapshot is taken after building, so the first report shows only what the frames
        // changed.
        before = Scene.Objects.ToDictionary(o => o, State);
    }
}
