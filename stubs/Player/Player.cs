// Stand-in for the Unity player and the phone's screen: runs frames on the engine stand-in and carries out the
// player's typed commands (click, type, key, wait, show, server, android, quit). The console program and the
// tests drive the game through it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Player
{
    public const string Help = "commands: click <name|path> | type <name|path> <text> | key <KeyCode> | wait <seconds> | show | " +
        "server <Module.method> <JSON array> | server disconnect|kick <code>|down <true|false> | android static <key> <value> | android focus <true|false> | touch swipe <dx> <dy> | touch pinch <delta> | tilt <x> <y> <z> | quit";

    /// <summary>Starts the web stand-in and the entry scene, as the phone starts the app.</summary>
    public static void Boot()
    {
        WebBackend.Start();
        Scenes.Register();
        UnityEngine.SceneManagement.SceneManager.LoadScene(Scenes.Entry);
        Run(1f);
    }

    /// <summary>Runs game time forward, a frame at a time.</summary>
    public static void Run(float seconds)
    {
        int frames = Math.Max(1, (int)Math.Round(seconds / Engine.FrameStep));
        for (int i = 0; i < frames && !Application.QuitRequested; i++) Engine.Step();
    }

    /// <summary>Carries out one typed command and returns what it shows; false when the command was quit.</summary>
    public static bool Execute(string line, out string output)
    {
        output = "";
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#")) return true;
        string verb = Word(ref line);
        try
        {
            switch (verb)
            {
                case "quit": return false;
                case "wait": Run(float.Parse(line, CultureInfo.InvariantCulture)); break;
                case "show": output = Show(); return true;
                case "click": output = Click(line); break;
                case "type":
                {
                    string target = Word(ref line);
                    var field = Find<InputField>(target);
                    if (field == null) { output = "no input field " + target; break; }
                    field.text = line;
                    field.onEndEdit.Invoke(line);
                    break;
                }
                case "key": Input.SetKeyDown((KeyCode)Enum.Parse(typeof(KeyCode), line, true)); break;
                case "server": output = Server(line); break;
                case "android": output = Android(line); break;
                case "touch": output = Touch(line); break;
                case "tilt": // the phone's accelerometer, in g: "tilt 0 2 0"
                {
                    var g = line.Split(' ').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
                    Input.acceleration = new Vector3(g[0], g[1], g[2]);
                    break;
                }
                default: output = Help; return true;
            }
        }
        catch (Exception e) // as in Unity, an exception in a handler is logged and the game goes on
        {
            Debug.LogException(e);
            output = "error: " + e.Message;
        }
        Run(0.1f);
        foreach (var _ in Shown()) { } // notes the views shown now
        return !Application.QuitRequested;
    }

    static string Server(string line)
    {
        string what = Word(ref line);
        switch (what)
        {
            case "disconnect": GameServer.Disconnect(); return "";
            case "kick": GameServer.Kick(ushort.Parse(line)); return "";
            case "down": GameServer.Down = bool.Parse(line); return "";
            default: GameServer.Reply(what, line.Length == 0 ? "[]" : line); return "";
        }
    }

    // touch swipe <dx> <dy> | touch pinch <delta>: one finger swiping by (dx, dy) pixels for a frame; two fingers
    // moving apart (delta > 0) or together (delta < 0)
    static string Touch(string line)
    {
        string what = Word(ref line);
        var n = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
        if (what == "swipe" && n.Length == 2) HedgehogTeam.EasyTouch.EasyTouch.Swipe(new Vector2(n[0], n[1]), Engine.Step);
        else if (what == "pinch" && n.Length == 1) HedgehogTeam.EasyTouch.EasyTouch.Pinch(n[0]);
        else return Help;
        return "";
    }

    static string Android(string line)
    {
        string what = Word(ref line);
        if (what == "focus") { AndroidBridge.SendFocus(bool.Parse(line)); return ""; }
        if (what != "static") return Help;
        string key = Word(ref line);
        AndroidBridge.Statics[key] = int.TryParse(line, out int n) ? n : (object)line;
        return "";
    }

    static string Click(string target)
    {
        var go = FindObject(target, g => Get<Selectable>(g) != null || Get<IPointerClickHandler>(g) != null || Get<Collider>(g) != null);
        if (go == null) return "nothing to click named " + target;
        if (Get<Selectable>(go) == null && Get<IPointerClickHandler>(go) == null) // a world object: the pointer pressed on it
        {
            Input.SetMouseButtonDown(Camera.main.WorldToScreenPoint(go.transform.position));
            return "";
        }
        var toggle = Get<Toggle>(go);
        var button = Get<Button>(go);
        if (toggle != null)
        {
            if (!toggle.interactable) return target + " is not interactable";
            toggle.isOn = !toggle.isOn; // a toggle on in its group comes back on, its callback run again
        }
        else if (button != null)
        {
            if (!button.interactable) return target + " is not interactable";
            button.onClick.Invoke();
        }
        var data = new PointerEventData(EventSystem.current);
        foreach (var h in go.GetComponents<IPointerDownHandler>()) h.OnPointerDown(data);
        foreach (var h in go.GetComponents<IPointerUpHandler>()) h.OnPointerUp(data);
        foreach (var h in go.GetComponents<IPointerClickHandler>()) h.OnPointerClick(data);
        return "";
    }

    /// <summary>The component T on the last shown object named <paramref name="target"/> (a name or the end of a path).</summary>
    public static T Find<T>(string target) where T : Component
    {
        var go = FindObject(target, g => Get<T>(g) != null);
        return go == null ? null : Get<T>(go);
    }

    /// <summary>The last shown object whose name or path end is <paramref name="target"/> and that passes <paramref name="filter"/>;
    /// <c>target#N</c> is the N-th such object in drawing order (e.g. the second of a list's alike rows).</summary>
    public static GameObject FindObject(string target, Func<GameObject, bool> filter = null)
    {
        int hash = target.LastIndexOf('#'), nth = 0;
        if (hash > 0 && int.TryParse(target.Substring(hash + 1), out nth)) target = target.Substring(0, hash);
        GameObject found = null;
        foreach (var (go, path) in Shown())
            if ((go.name == target || path == target || path.EndsWith("/" + target)) && (filter == null || filter(go)))
            {
                found = go;
                if (--nth == 0) break;
            }
        return found;
    }

    // the views seen shown: one of them whose isShow is false again has been hidden (a list's items are never shown)
    static readonly HashSet<UIViewController> shownViews = new HashSet<UIViewController>();

    /// <summary>Every active object that is not inside a hidden view or a camera that is off, with its path, in drawing order.</summary>
    public static IEnumerable<(GameObject, string)> Shown()
    {
        var stack = new Stack<(Transform, string)>();
        foreach (var root in Engine.RootObjects.Reverse()) if (root.activeSelf) stack.Push((root.transform, root.name));
        while (stack.Count > 0)
        {
            var (t, path) = stack.Pop();
            if (Get<Camera>(t) is Camera cam && !cam.enabled) continue; // a camera that is off draws nothing of what it holds
            var view = Get<UIViewController>(t);
            if (view != null && view.isShow) shownViews.Add(view);
            else if (view != null && (shownViews.Contains(view) || ViewManager.instance != null && ViewManager.instance._Collection.Contains(view))) continue;
            yield return (t.gameObject, path);
            for (int i = t.childCount - 1; i >= 0; i--)
            {
                var child = t.GetChild(i);
                if (child.gameObject.activeSelf) stack.Push((child, path + "/" + child.name));
            }
        }
    }

    /// <summary>The active UI: each shown object with its text, sprite, toggle, input or slider state.</summary>
    public static string Show()
    {
        var sb = new StringBuilder();
        foreach (var (go, path) in Shown())
        {
            var parts = new List<string>();
            var input = Get<InputField>(go);
            if (input != null) parts.Add("input \"" + input.text + "\"");
            var text = Get<Text>(go);
            if (text != null && input == null && !string.IsNullOrEmpty(text.text)) parts.Add("\"" + text.text.Replace("\n", "\\n") + "\"");
            var image = Get<Image>(go);
            if (image != null && image.enabled && image.sprite != null) parts.Add("sprite " + image.sprite.name);
            var sprite = Get<SpriteRenderer>(go);
            if (sprite != null && sprite.sprite != null) parts.Add("sprite " + sprite.sprite.name);
            var toggle = Get<Toggle>(go);
            if (toggle != null) parts.Add(toggle.isOn ? "[x]" : "[ ]");
            var slider = Get<Slider>(go);
            if (slider != null) parts.Add("slider " + slider.value.ToString("0.##", CultureInfo.InvariantCulture));
            var button = Get<Button>(go);
            if (button != null) parts.Add(button.interactable ? "button" : "button (off)");
            else if (Get<IPointerClickHandler>(go) != null || Get<Collider>(go) != null) parts.Add("clickable");
            if (parts.Count > 0) sb.Append(path).Append(": ").AppendLine(string.Join(" ", parts));
        }
        return sb.ToString();
    }

    /// <summary>The component T of the object, if it has one (GetComponent on a placeholder would add it).</summary>
    static T Get<T>(GameObject go) => go.GetComponents<T>().FirstOrDefault();
    static T Get<T>(Transform t) => Get<T>(t.gameObject);

    static string Word(ref string line)
    {
        line = line.TrimStart();
        int i = line.IndexOf(' ');
        string word = i < 0 ? line : line.Substring(0, i);
        line = i < 0 ? "" : line.Substring(i + 1).Trim();
        return word;
    }
}
