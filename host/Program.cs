// The start: does the engine's part and no more. It registers the scenes, loads the first one,
// then reads typed commands, one a line, runs the frames and prints the screen.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Runs the game from typed commands instead of a player at a screen. Main starts a scene, then
/// reads one command per line and passes it to Command until the input ends, a quit is requested or
/// the line "quit" arrives. Commands run frames, drive the Input keys and axes, click or set scene
/// objects by path, or print a report of the screen. An exception thrown by a command prints as an
/// "error:" line, and the loop carries on.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        // With no argument the menu scene loads first.
        Start(args.Length > 0 ? args[0] : "EAMenu");
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "quit") break;
            try { Console.Write(Command(line)); }
            catch (Exception e) { Console.WriteLine("error: " + e.Message); }
        }
        return 0;
    }

    // A fresh engine with the scenes registered and the first one loaded, by name or index.
    public static void Start(string scene)
    {
        // The engine and the replay objects are cleared first, so a second Start begins from
        // nothing before the scenes are registered again.
        Engine.Reset();
        ReplayManager.ClearAllObjects();
        Scenes.Register();
        // A number such as "3" loads that scene index; any other text loads the scene of that
        // name.
        Engine.LoadNow(int.TryParse(scene, out int index) ? index : (object)scene, false);
    }

    /// <summary>
    /// The invariant culture makes "0.5" parse the same under any system locale.
    /// </summary>
    static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    // Carries out one command; returns what it prints.
    public static string Command(string line)
    {
        // Splitting into at most three pieces keeps the rest of the line whole in w[2], so "set
        // Path some text" gives the value "some text".
        string[] w = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return "";
        switch (w[0])
        {
            case "run":
                int n = w.Length > 1 ? int.Parse(w[1]) : 1;
                for (int i = 0; i < n && !Application.quitRequested; i++) Engine.Frame();
                return "";
            case "press": Input.Press(w[1]); return "";
            case "hold": Input.Hold(w[1]); return "";
            case "release": Input.Release(w[1]); return "";
            case "axis":
                // An axis name can hold spaces, so the words after "axis " are rejoined and only
                // the last word is the value: "axis Mouse X 0.5" sets "Mouse X" to 0.5.
                string[] a = line.Trim().Substring(5).Trim().Split(' ');
                Input.SetAxis(string.Join(" ", a.Take(a.Length - 1)), Num(a[a.Length - 1]));
                return "";
            // The path is everything after "click ", so names with spaces such as "Main Camera"
            // still work.
            case "click": return Click(line.Trim().Substring(6).Trim());
            case "set": return Set(w[1], w.Length > 2 ? w[2] : "");
            case "show": return Show();
            default: return "unknown command: " + w[0] + "\n";
        }
    }

    static string Click(string path)
    {
        GameObject go = GameObject.Find(path);
        UICheckbox check = go?.GetComponent<UICheckbox>();
        UIButtonClick button = go?.GetComponent<UIButtonClick>();
        // A checkbox wins over a button on the same object, and a disabled UIButton is not
        // clicked. The GUI fallback is tried only when no object has that path, matching a button
        // drawn last frame by its text.
        if (check != null) check.isChecked = !check.isChecked;
        else if (button != null && !(button is UIButton b && !b.isEnabled)) button.Click();
        else if (go == null && GUI.lastFrame.Any(d => d.kind == "button" && d.text == path)) GUI.Click(path);
        else return "nothing to click at " + path + "\n";
        return "";
    }

    // A slider's value, a popup list's selection, a label's text, or the text of the Nth GUI
    // text field of the frame ("field:N").
    static string Set(string path, string value)
    {
        // "field:2" types the value into the third text field drawn last frame.
        if (path.StartsWith("field:")) { GUI.Type(int.Parse(path.Substring(6)), value); return ""; }
        GameObject go = GameObject.Find(path);
        if (go == null) return "nothing at " + path + "\n";
        // A slider wins over a popup list, and a popup list over a label.
        if (go.GetComponent<UISlider>() is UISlider s) s.sliderValue = Num(value);
        else if (go.GetComponent<UIPopupList>() is UIPopupList p) p.selection = value;
        else if (go.GetComponent<UILabel>() is UILabel l) l.text = value;
        else return "nothing to set at " + path + "\n";
        return "";
    }

    /// <summary>
    /// Builds the path from the root down, such as "MenuUI/Panel3/SFXLabel".
    /// </summary>
    static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

    public static string Show()
    {
        var sb = new StringBuilder();
        sb.AppendLine("scenes: " + string.Join(", ", Engine.loadedScenes));
        // Hidden or empty labels are left out, and line breaks print as " | " to keep one label
        // per line.
        foreach (UILabel l in UnityEngine.Object.FindObjectsOfType(typeof(UILabel)))
            if (l.text.Length > 0 && l.alpha > 0) sb.AppendLine("label " + PathOf(l.transform) + ": " + l.text.Replace("\n", " | "));
        foreach (GUI.Drawn d in GUI.lastFrame)
            sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "gui {0} {1} alpha {2:F2}", d.kind, d.text, d.alpha));
        Camera cam = Camera.main;
        CameraFX fx = cam?.GetComponent<CameraFX>();
        string effects = fx == null ? "" : string.Concat(fx.mediumFX.Concat(fx.highFX).Where(b => b.enabled).Select(b => " " + b.GetType().Name));
        if (cam != null) sb.AppendLine("camera " + cam.transform.position + " angles " + cam.transform.eulerAngles + effects);
        sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "listener volume {0:F2}", AudioListener.volume));
        GameControl game = (GameControl)UnityEngine.Object.FindObjectOfType(typeof(GameControl));
        // The game line needs more than one loaded scene, as well as a GameControl that has a
        // ball.
        if (game != null && game.ball != null && Engine.loadedScenes.Count > 1)
            sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "game state {0} player {1} rewind {2:F1} ball {3} speed {4:F2}",
                game.GetGameState(), game.GetPlayerNum(), game.GetRewind(), game.ball.position, game.ball.velocity.magnitude));
        return sb.ToString();
    }
}
