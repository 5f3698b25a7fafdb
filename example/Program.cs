// The host's part, standing in for the Unity player and the scene files: it registers the scenes and
// prefabs that Scenes builds, starts the ad stand-in, loads StartSurface, then runs one command a line.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Runs the game from text commands: Start registers everything once and loads the first scene, and
/// each Execute sets input, then runs one frame through Player.Step; wait, show and rejected
/// commands are the exceptions.
/// </summary>
public static class Host
{
    /// <summary>
    /// Errors reported as a "? " line; the command is dropped and no frame runs.
    /// </summary>
    class HostError : Exception { public HostError(string message) : base(message) { } }

    /// <summary>
    /// Set on the first Start, so a later Start only resets and reloads, and the scene-name printer
    /// is never added twice.
    /// </summary>
    static bool registered;

    public static void Main(string[] args)
    {
        // --android anywhere in the arguments picks the Android platform; commands are then read
        // until standard input ends.
        Start(args.Contains("--android"));
        string line;
        while ((line = Console.ReadLine()) != null) Execute(line);
    }

    /// <summary>Loads StartSurface afresh; PlayerPrefs go to prefsPath where one is given.</summary>
    public static void Start(bool android, string prefsPath = null)
    {
        // Set before the scene loads, so scripts that check the platform in the first frame
        // already see it.
        Application.platform = android ? RuntimePlatform.Android : RuntimePlatform.LinuxPlayer;
        if (prefsPath != null) PlayerPrefs.path = prefsPath;
        if (!registered)
        {
            registered = true;
            WWW.proxy = AdServer.Start();
            Scenes.Register();
            Player.LevelLoaded += name => Console.WriteLine("[scene " + name + "]");
        }
        Player.Reset();
        Application.LoadLevel("StartSurface");
        // One frame with no input runs right after the load, before any command is read.
        Player.Step();
    }

    /// <summary>
    /// Sets the input that the command gives and runs one frame; wait and show run as they say, and
    /// a wait's frames keep real time while a web request is in flight.
    /// </summary>
    public static void Execute(string line)
    {
        // A null separator splits on any whitespace and empty entries are dropped, so "  wait   2
        // " gives [wait, 2].
        string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return;
        Action input = null;
        try
        {
            // The key pairs the command with its argument count, so "mouse 10 20" gives "mouse/2";
            // a wrong count falls to default as unknown.
            switch (w[0] + "/" + (w.Length - 1))
            {
                case "wait/1":
                    // Seconds become frames at 60 a second: "wait 0.5" runs 30 frames and "wait 0"
                    // none; wait steps its own frames and skips the one at the end.
                    for (int i = (int)Math.Round(Number(w[1]) * 60); i > 0; i--)
                    {
                        // While a request is pending, each frame sleeps about a 60th of a second,
                        // so the request has real time to be answered.
                        if (WWW.pending > 0) System.Threading.Thread.Sleep(16);
                        Player.Step();
                    }
                    return;
                case "show/1": Show(Find(w[1])); return;
                // Objects are looked up now, so a missing one is reported at once; the action runs
                // inside the next Step.
                case "click/1": input = Clicker(Find(w[1])); break;
                case "press/1": input = Component<tk2dButton>(w[1]).Press; break;
                case "release/1": input = Component<tk2dButton>(w[1]).Release; break;
                // Enum names match case-insensitively, so "key space" works; these commands set
                // input state and pass no action.
                case "key/1": Input.SetKey(Parse<KeyCode>(w[1]), true); break;
                case "keyup/1": Input.SetKey(Parse<KeyCode>(w[1]), false); break;
                case "mouse/2": Input.mousePosition = new Vector3(Number(w[1]), Number(w[2]), 0); break;
                case "mousedown/0": Input.SetMouseButton(true); break;
                case "mouseup/0": Input.SetMouseButton(false); break;
                case "touch/4":
                    Input.SetTouch(int.Parse(w[1]), Parse<TouchPhase>(w[2]), new Vector2(Number(w[3]), Number(w[4])));
                    break;
                case "collide/2": input = Contact(w, true); break;
                case "part/2": input = Contact(w, false); break;
                case "enter/2": input = Trigger(w, true); break;
                case "leave/2": input = Trigger(w, false); break;
                default: throw new HostError("unknown command: " + line.Trim());
            }
        }
        catch (Exception e) when (e is HostError || e is FormatException || e is ArgumentException)
        {
            Console.WriteLine("? " + e.Message);
            return;
        }
        Player.Step(input);
    }

    static Action Contact(string[] w, bool begins)
    {
        GameObject a = Find(w[1]), b = Find(w[2]);
        return () => Player.Contact(a, b, begins);
    }

    static Action Trigger(string[] w, bool enters)
    {
        GameObject a = Find(w[1]), b = Find(w[2]);
        return () => Player.Trigger(a, b, enters);
    }

    /// <summary>NAME, or NAME#N for the N-th object of that name, active or not.</summary>
    public static GameObject Find(string name)
    {
        // "Page#2" gives name Page and n 2, so Skip(1) takes the second match; a non-numeric
        // suffix keeps the whole name and the failed parse sets n to 0, which Skip(-1) treats like
        // 1.
        int n = 1, hash = name.LastIndexOf('#');
        if (hash > 0 && int.TryParse(name.Substring(hash + 1), out n)) name = name.Substring(0, hash);
        GameObject g = Player.Objects.Where(o => o.name == name).Skip(n - 1).FirstOrDefault();
        if (g == null) throw new HostError("no object named " + name + (n > 1 ? "#" + n : ""));
        return g;
    }

    static T Component<T>(string name) where T : class
    {
        T c = Find(name).GetComponent<T>();
        if (c == null) throw new HostError(name + " has no " + typeof(T).Name);
        return c;
    }

    /// <summary>
    /// Invariant culture, so a dot is the decimal mark whatever the machine's locale.
    /// </summary>
    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
    static T Parse<T>(string s) where T : struct { return (T)Enum.Parse(typeof(T), s, true); }

    /// <summary>A tap as the UI plugin would take it; a disabled or inactive item ignores it.</summary>
    static Action Clicker(GameObject g)
    {
        tk2dUIItem item = g.GetComponent<tk2dUIItem>();
        tk2dUIToggleButton toggle = g.GetComponent<tk2dUIToggleButton>();
        tk2dButton button = g.GetComponent<tk2dButton>();
        UIButtonColor ngui = g.GetComponent<UIButtonColor>();
        // The first kind found wins: tk2dUIItem, then toggle, then tk2dButton as press and release
        // in one frame, then an NGUI button, which gets OnClick only while enabled.
        if (item != null) return item.Click;
        if (toggle != null) return toggle.Click;
        if (button != null) return () => { button.Press(); button.Release(); };
        if (ngui != null) return () => { if (ngui.enabled) g.SendMessage("OnClick"); };
        throw new HostError(g.name + " is not a button");
    }

    /// <summary>What an inspector would show: state, placement, and each component's public members.</summary>
    static void Show(GameObject g)
    {
        Transform t = g.transform;
        Console.WriteLine(g.name + (g.activeInHierarchy ? "" : " (inactive)") + " position " + t.position +
            " rotation " + t.eulerAngles + " scale " + t.localScale);
        foreach (Component c in g.GetComponents<Component>())
        {
            if (c is Transform) continue;
            Behaviour b = c as Behaviour;
            Console.WriteLine("  " + c.GetType().Name + (b != null && !b.enabled ? " (disabled)" : ""));
            // Walks up the base types, stopping at Component, Behaviour or MonoBehaviour, so each
            // class adds only the public fields and unindexed properties it declares.
            for (Type type = c.GetType(); type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
                foreach (MemberInfo m in type.GetFields(flags).Cast<MemberInfo>().Concat(type.GetProperties(flags).Where(p => p.GetIndexParameters().Length == 0)))
                {
                    object v = m is FieldInfo ? ((FieldInfo)m).GetValue(c) : ((PropertyInfo)m).GetValue(c);
                    if (!(v is Delegate)) Console.WriteLine("    " + m.Name + " = " + Format(v));
                }
            }
        }
    }

    static string Format(object v)
    {
        if (v == null) return "null";
        // Floats print with at most three decimals and a dot: 2.4f gives 2.4, 0.33333f gives
        // 0.333.
        if (v is float) return ((float)v).ToString("0.###", CultureInfo.InvariantCulture);
        // Collections print in brackets, each item formatted the same way; strings are kept whole
        // rather than split into characters.
        if (v is IEnumerable && !(v is string)) return "[" + string.Join(", ", ((IEnumerable)v).Cast<object>().Select(Format)) + "]";
        return v.ToString();
    }
}
