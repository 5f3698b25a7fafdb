// Stand-in for the Unity engine (not Unity's code): the player loop that the host steps a frame at a
// time, scene and prefab registries, coroutines, contacts, and the static services scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The host's handle on the engine: register scenes and prefabs, step frames, deliver contacts.</summary>
    public static class Player
    {
        class Routine { public IEnumerator it; public object wait; public double until; public MonoBehaviour owner; public bool done; }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<KeyValuePair<Collider, GameObject>> triggers = new List<KeyValuePair<Collider, GameObject>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static List<Component> pendingAwake;
        static bool buildingPrefab;
        static string pendingLevel;
        static AsyncOperation pendingOperation;

        public static long frameCount { get; private set; }
        /// <summary>Called with the scene's name after each scene load.</summary>
        public static event Action<string> LevelLoaded;
        /// <summary>Every live object of the scene, active or not, in creation order.</summary>
        public static IEnumerable<GameObject> Objects { get { return objects.Where(g => !g.destroyed).ToArray(); } }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>Builds the prefab at once; it never runs, only its copies do.</summary>
        public static void RegisterPrefab(string path, Func<GameObject> build)
        {
            buildingPrefab = true;
            try { prefabs[path] = build(); }
            finally { buildingPrefab = false; }
        }

        internal static GameObject LoadPrefab(string path)
        {
            GameObject g;
            return prefabs.TryGetValue(path, out g) ? g : null;
        }

        /// <summary>Destroys the scene and forgets input and pending loads; registries stay.</summary>
        public static void Reset()
        {
            ClearScene();
            pendingLevel = null;
            Input.Clear();
        }

        static void ClearScene()
        {
            foreach (GameObject g in objects.ToArray()) if (g.transform.parent == null) DestroyNow(g);
            objects.Clear(); routines.Clear(); destroyQueue.Clear(); triggers.Clear();
        }

        internal static void Register(GameObject g)
        {
            if (buildingPrefab) g.isPrefab = true;
            else objects.Add(g);
        }

        internal static void AddComponent(GameObject g, Component c)
        {
            c.owner = g;
            g.components.Add(c);
            if (g.isPrefab) return;
            if (pendingAwake != null) pendingAwake.Add(c);
            else Awaken(c);
        }

        static void Awaken(Component c)
        {
            if (c.awoken || c.destroyed || !c.gameObject.activeInHierarchy) return;
            c.awoken = true;
            Call(c, "Awake", null);
            Behaviour b = c as Behaviour;
            if (b != null && b.isEnabled) Call(c, "OnEnable", null);
        }

        internal static void SetActive(GameObject g, bool value)
        {
            bool was = g.activeInHierarchy;
            g.activeSelf = value;
            if (g.isPrefab || was == g.activeInHierarchy) return;
            Propagate(g, value);
        }

        static void Propagate(GameObject g, bool now)
        {
            foreach (Component c in g.components.ToArray())
            {
                if (pendingAwake != null && pendingAwake.Contains(c)) continue;
                Behaviour b = c as Behaviour;
                if (now && !c.awoken) Awaken(c);
                else if (b != null && b.isEnabled && c.awoken) Call(c, now ? "OnEnable" : "OnDisable", null);
            }
            if (!now) routines.RemoveAll(r => r.owner.gameObject == g);
            foreach (Transform t in g.transform.children.ToArray()) if (t.gameObject.activeSelf) Propagate(t.gameObject, now);
        }

        internal static void SetEnabled(Behaviour b, bool value)
        {
            if (b.isEnabled == value) return;
            b.isEnabled = value;
            if (b.awoken && b.gameObject.activeInHierarchy) Call(b, value ? "OnEnable" : "OnDisable", null);
        }

        /// <summary>Calls a message method by name, whatever its access; an exception is printed and play goes on.</summary>
        public static void Call(Component c, string method, object arg)
        {
            MethodInfo m = FindMethod(c.GetType(), method);
            if (m == null) return;
            try { m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { arg }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(flags).FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            methods[key] = found;
            return found;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator it)
        {
            Routine r = new Routine { it = it, owner = owner };
            Advance(r);
            if (!r.done) routines.Add(r);
            return new Coroutine(() => r.done);
        }

        static void Advance(Routine r)
        {
            try
            {
                if (!r.it.MoveNext()) { r.done = true; return; }
                r.wait = r.it.Current;
                WaitForSeconds w = r.wait as WaitForSeconds;
                if (w != null) r.until = Time.exactTime + w.seconds - 1e-6;
            }
            catch (Exception e) { Debug.LogException(e); r.done = true; }
        }

        static bool Ready(Routine r)
        {
            if (r.wait is WaitForSeconds) return Time.exactTime >= r.until;
            if (r.wait is AsyncOperation) return ((AsyncOperation)r.wait).isDone;
            if (r.wait is WWW) return ((WWW)r.wait).isDone;
            if (r.wait is Coroutine) return ((Coroutine)r.wait).done();
            return true;
        }

        public static void Step() { Step(null); }

        /// <summary>
        /// One frame: Start, the host's input (taps, contacts), trigger stays, Update, coroutines,
        /// LateUpdate, destroys, then a pending scene load. An exception from the input is printed.
        /// </summary>
        public static void Step(Action input)
        {
            ApplyLoad();
            frameCount++;
            foreach (MonoBehaviour b in Behaviours()) if (!b.started) { b.started = true; Call(b, "Start", null); }
            try { if (input != null) input(); }
            catch (Exception e) { Debug.LogException(e); }
            foreach (var pair in triggers.ToArray())
                if (!pair.Key.destroyed && !pair.Value.destroyed) pair.Value.SendMessage("OnTriggerStay", pair.Key);
            // No FixedUpdate is ever called, unlike Unity's loop.
            foreach (MonoBehaviour b in Behaviours()) if (b.started) Call(b, "Update", null);
            foreach (Routine r in routines.ToArray())
            {
                if (r.done || r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) { routines.Remove(r); continue; }
                if (!Ready(r)) continue;
                Advance(r);
                if (r.done) routines.Remove(r);
            }
            foreach (MonoBehaviour b in Behaviours()) if (b.started) Call(b, "LateUpdate", null);
            Input.EndFrame();
            foreach (Object o in destroyQueue.ToArray()) DestroyNow(o);
            destroyQueue.Clear();
            ApplyLoad();
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            foreach (GameObject g in objects.ToArray())
                foreach (Component c in g.components.ToArray())
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if (b != null && b.awoken && b.isEnabled && !b.destroyed && g.activeInHierarchy) yield return b;
                }
        }

        internal static void Destroy(Object o)
        {
            if (o != null && !destroyQueue.Contains(o)) destroyQueue.Add(o);
        }

        static void DestroyNow(Object o)
        {
            if (o == null || o.destroyed) return;
            GameObject g = o as GameObject;
            if (g == null)
            {
                // A Transform is removed like any other component here, where Unity refuses to
                // destroy one and logs an error.
                Component c = (Component)o;
                Retire(c);
                c.gameObject.components.Remove(c);
                return;
            }
            foreach (Transform t in g.transform.children.ToArray()) DestroyNow(t.gameObject);
            foreach (Component c in g.components.ToArray()) Retire(c);
            g.destroyed = true;
            g.transform.SetParentLocal(null);
            objects.Remove(g);
            routines.RemoveAll(r => r.owner.gameObject == g);
            triggers.RemoveAll(p => p.Key.gameObject == g || p.Value == g);
        }

        /// <summary>A component's end: OnDisable where it was live, then OnDestroy.</summary>
        static void Retire(Component c)
        {
            if (c is Behaviour && ((Behaviour)c).isEnabled && c.awoken && c.gameObject.activeInHierarchy) Call(c, "OnDisable", null);
            Call(c, "OnDestroy", null);
            c.destroyed = true;
        }

        internal static AsyncOperation Load(string name)
        {
            AsyncOperation op = new AsyncOperation();
            if (!scenes.ContainsKey(name))
            {
                Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return op;
            }
            pendingLevel = name;
            pendingOperation = op;
            return op;
        }

        static void ApplyLoad()
        {
            if (pendingLevel == null) return;
            string name = pendingLevel;
            AsyncOperation op = pendingOperation;
            pendingLevel = null;
            ClearScene();
            Application.loadedLevelName = name;
            Build(scenes[name]);
            // Progress jumps straight from 0 to 1 once the scene is built, where Unity's
            // asynchronous load reports values in between.
            op.progress = 1;
            if (LevelLoaded != null) LevelLoaded(name);
        }

        static void Build(Action build)
        {
            pendingAwake = new List<Component>();
            try { build(); }
            finally
            {
                List<Component> created = pendingAwake;
                pendingAwake = null;
                foreach (Component c in created) Awaken(c);
            }
        }

        internal static Object Instantiate(Object original)
        {
            GameObject source = original as GameObject;
            if (source == null) throw new ArgumentException("The Object you want to instantiate is null or not a GameObject.");
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<Component> created = new List<Component>();
            GameObject copy = CloneTree(source, null, map, created);
            copy.name = source.name + "(Clone)";
            foreach (Component c in created) Remap(c, map);
            foreach (Component c in created) Awaken(c);
            return copy;
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<Component> created)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.activeSelf = source.activeSelf;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.SetParentLocal(parent);
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component cc = c.CloneRaw();
                cc.owner = copy;
                cc.awoken = cc.started = false;
                copy.components.Add(cc);
                map[c] = cc;
                created.Add(cc);
            }
            foreach (Transform t in source.transform.children) CloneTree(t.gameObject, copy.transform, map, created);
            return copy;
        }

        /// <summary>Points the copy's references to objects inside the copied tree at their copies.</summary>
        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(flags))
                {
                    object v = f.GetValue(c);
                    Object o = v as Object;
                    Object n;
                    if (o != null && map.TryGetValue(o, out n)) f.SetValue(c, n);
                    Array a = v as Array;
                    if (a != null && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
                    {
                        Array copy = (Array)a.Clone();
                        for (int i = 0; i < copy.Length; i++)
                        {
                            Object e = copy.GetValue(i) as Object;
                            if (e != null && map.TryGetValue(e, out n)) copy.SetValue(n, i);
                        }
                        f.SetValue(c, copy);
                    }
                }
        }

        /// <summary>A physics contact between a and b begins or ends: each is told with the other.</summary>
        public static void Contact(GameObject a, GameObject b, bool begins)
        {
            // Sent whatever colliders or bodies the two objects have, where Unity needs colliders
            // on both and a non-kinematic Rigidbody on at least one.
            string message = begins ? "OnCollisionEnter" : "OnCollisionExit";
            a.SendMessage(message, new Collision(b));
            b.SendMessage(message, new Collision(a));
        }

        /// <summary>a's collider goes into or out of the trigger; while inside it gets OnTriggerStay every frame.</summary>
        public static void Trigger(GameObject a, GameObject trigger, bool enters)
        {
            Collider c = a.GetComponent<Collider>();
            if (c == null) { Debug.LogError(a.name + " has no collider"); return; }
            triggers.RemoveAll(p => p.Key == c && p.Value == trigger);
            if (enters) triggers.Add(new KeyValuePair<Collider, GameObject>(c, trigger));
            // Only the trigger's object is told, while Unity also sends OnTriggerEnter and
            // OnTriggerExit to the object of the collider that moved.
            trigger.SendMessage(enters ? "OnTriggerEnter" : "OnTriggerExit", c);
        }
    }

    public static class Application
    {
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static string loadedLevelName { get; internal set; }

        /// <summary>Takes effect at the end of the frame; an unknown name is logged and nothing changes.</summary>
        public static void LoadLevel(string name) { Player.Load(name); }
        public static AsyncOperation LoadLevelAsync(string name) { return Player.Load(name); }
        /// <summary>
        /// Quit and OpenURL only print a line: play goes on and nothing is opened, unlike Unity.
        /// </summary>
        public static void Quit() { Console.WriteLine("Application.Quit"); }
        public static void OpenURL(string url) { Console.WriteLine("Application.OpenURL " + url); }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Player.LoadPrefab(path); }
    }

    public static class Time
    {
        /// <summary>
        /// Time counts frames, not real time: each Step adds exactly 1/60 second however long it
        /// takes, so after 90 steps time reads 1.5, whereas Unity measures elapsed time.
        /// </summary>
        internal static double exactTime { get { return Player.frameCount / 60.0; } }
        /// <summary>
        /// Always 1/60, where Unity gives each frame's measured duration.
        /// </summary>
        public static float deltaTime { get { return 1f / 60; } }
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static float time { get { return (float)exactTime; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogException(Exception e)
        {
            string at = (e.StackTrace ?? "").Split('\n')[0].Trim();
            Console.WriteLine(e.GetType().Name + ": " + e.Message + (at.Length > 0 ? " " + at : ""));
        }
    }

    public static class Handheld
    {
        /// <summary>
        /// Only prints a line; no device vibrates as it would under Unity.
        /// </summary>
        public static void Vibrate() { Console.WriteLine("Handheld.Vibrate"); }
    }

    public static class Screen
    {
        public static int width { get; set; } = 800;
        public static int height { get; set; } = 480;
    }

    /// <summary>Input as the host sets it; button and key changes show only on the frame they happen.</summary>
    public static class Input
    {
        static bool mouseHeld, mouseWasHeld;
        static HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysBefore = new HashSet<KeyCode>();
        static readonly List<Touch> touchList = new List<Touch>();

        public static Vector3 mousePosition { get; set; }
        public static void SetMouseButton(bool held) { mouseHeld = held; }
        /// <summary>
        /// Only button 0 is tracked, so buttons 1 and 2, which Unity reports, always read false.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseHeld && !mouseWasHeld; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !mouseHeld && mouseWasHeld; }

        public static void SetKey(KeyCode key, bool held) { if (held) keys.Add(key); else keys.Remove(key); }
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !keysBefore.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return !keys.Contains(key) && keysBefore.Contains(key); }

        public static float GetAxis(string axisName)
        {
            // Only Horizontal is known, and it jumps straight to -1, 0 or 1 from the arrow or A/D
            // keys; Unity smooths axis values and throws for a name missing from its input
            // settings, while any other name, Vertical included, gives 0 here.
            if (axisName != "Horizontal") return 0;
            return (GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A) ? 1 : 0);
        }

        /// <summary>A finger at a position; Began and Moved become Stationary after the frame, Ended goes away.</summary>
        public static void SetTouch(int fingerId, TouchPhase phase, Vector2 position)
        {
            touchList.RemoveAll(t => t.fingerId == fingerId);
            touchList.Add(new Touch { fingerId = fingerId, phase = phase, position = position });
        }
        public static int touchCount { get { return touchList.Count; } }
        public static Touch GetTouch(int index) { return touchList[index]; }
        public static Touch[] touches { get { return touchList.ToArray(); } }

        internal static void EndFrame()
        {
            mouseWasHeld = mouseHeld;
            keysBefore = new HashSet<KeyCode>(keys);
            touchList.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
            for (int i = 0; i < touchList.Count; i++)
            {
                Touch t = touchList[i];
                t.phase = TouchPhase.Stationary;
                touchList[i] = t;
            }
        }

        internal static void Clear()
        {
            mouseHeld = mouseWasHeld = false;
            keys.Clear(); keysBefore.Clear(); touchList.Clear();
        }
    }

    /// <summary>Saved values, kept in a small text file so they outlive a run.</summary>
    public static class PlayerPrefs
    {
        /// <summary>The file's path, a host setting.</summary>
        public static string path = "PlayerPrefs.txt";
        static Dictionary<string, string> values;
        static string loadedFrom;

        static Dictionary<string, string> Values()
        {
            if (values != null && loadedFrom == path) return values;
            values = new Dictionary<string, string>();
            loadedFrom = path;
            if (File.Exists(path))
                foreach (string line in File.ReadAllLines(path))
                {
                    int tab = line.IndexOf('\t');
                    if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
                }
            return values;
        }

        static void Set(string key, string value)
        {
            Values()[key] = value;
            // Each set rewrites the whole file at once, where Unity keeps changes in memory until
            // PlayerPrefs.Save or a normal quit.
            File.WriteAllLines(path, values.Select(p => p.Key + "\t" + p.Value));
        }

        public static int GetInt(string key, int defaultValue)
        {
            string s; int v;
            return Values().TryGetValue(key, out s) && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
        }
        public static float GetFloat(string key, float defaultValue)
        {
            string s; float v;
            return Values().TryGetValue(key, out s) && float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
        }
        public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
    }
}
