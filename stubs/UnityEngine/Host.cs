// Stand-in of the Unity engine: the player loop, scenes, time, application settings and the
// calls the host program makes (register scenes, step frames, feed input, click the GUI).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// What Unity's player does around the scripts. The host program registers a builder for each
    /// scene in build order, starts one and steps frames; every line the game shows goes to Output.
    /// </summary>
    public static partial class Host
    {
        internal class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float time, rate;
            public Invocation(MonoBehaviour owner, string method, float time, float rate)
            {
                this.owner = owner; this.method = method; this.time = time; this.rate = rate;
            }
        }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> destroyQueue = new List<Object>();
        internal static List<Invocation> invokes = new List<Invocation>();
        internal static bool building;
        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static int pendingLevel = -1;
        static float fixedBacklog;
        static Dictionary<FieldInfo, object> staticsAtStart;

        /// <summary>Where each line the game shows goes; the host prints them.</summary>
        public static Action<string> Output = Console.WriteLine;
        /// <summary>Every line shown since the last Restart.</summary>
        public static readonly List<string> Log = new List<string>();
        /// <summary>Frames per second of real time.</summary>
        public static float FrameRate = 60f;
        public static int FrameCount { get; private set; }
        public static bool QuitRequested { get; internal set; }

        public static void Print(string line)
        {
            Log.Add(line);
            if (Output != null) Output(line);
        }

        /// <summary>Adds a scene at the next build index.</summary>
        public static void RegisterScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }
        public static string[] SceneNames { get { return scenes.Select(s => s.Key).ToArray(); } }
        public static IEnumerable<GameObject> Objects { get { return objects.Where(o => !o.destroyed).ToArray(); } }

        /// <summary>
        /// A fresh start of the player: no objects, clock at zero, no input, and every static field
        /// of the given game assemblies back to the value it had when the program began.
        /// </summary>
        public static void Restart(params Assembly[] game)
        {
            if (staticsAtStart == null)
            {
                staticsAtStart = new Dictionary<FieldInfo, object>();
                foreach (Type t in game.SelectMany(a => a.GetTypes()).Where(t => !t.ContainsGenericParameters))
                {
                    System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                        if (!f.IsLiteral && !f.IsInitOnly) staticsAtStart[f] = f.GetValue(null);
                }
            }
            foreach (var kv in staticsAtStart) kv.Key.SetValue(null, kv.Value);
            foreach (GameObject go in objects) go.destroyed = true;
            objects.Clear(); destroyQueue.Clear(); invokes.Clear(); Log.Clear(); reported.Clear();
            pendingLevel = -1; fixedBacklog = 0; FrameCount = 0; QuitRequested = false;
            Time.Reset(); Input.Reset(); GUI.Reset(); AudioListener.Reset();
            Network.Reset();
            Application.loadedLevel = -1; Application.loadedLevelName = "";
            PlayerPrefs.Load();
        }

        /// <summary>
        /// Takes an object and its children out of the scene, as a prefab asset that Instantiate
        /// copies: it is not found, updated or destroyed by level loads.
        /// </summary>
        public static GameObject Prefab(GameObject go)
        {
            foreach (Transform t in go.transform.Walk()) objects.Remove(t.gameObject);
            Network.prefabs.Add(go);
            return go;
        }

        /// <summary>Opens a scene as the player does at launch, without OnLevelWasLoaded.</summary>
        public static void Start(int level) { Load(level, false); }

        internal static int SceneIndex(string name)
        {
            return scenes.FindIndex(s => string.Equals(s.Key, name, StringComparison.OrdinalIgnoreCase));
        }

        internal static void RequestLoad(int level)
        {
            if (level < 0 || level >= scenes.Count) { Debug.LogError("Level " + level + " couldn't be loaded"); return; }
            pendingLevel = level;
        }

        static void Load(int level, bool notify)
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.transform.root.gameObject.keep) Remove(go);
            objects.RemoveAll(o => o.destroyed);
            invokes.RemoveAll(i => i.owner.destroyed);
            Application.loadedLevel = level;
            Application.loadedLevelName = scenes[level].Key;
            Print("Level loaded: " + level + " " + scenes[level].Key);
            List<GameObject> before = objects.ToList();
            building = true;
            try { scenes[level].Value(); }
            finally { building = false; }
            foreach (GameObject go in objects.Except(before).ToArray())
                if (go.transform.parent == null) go.ActivateTree();
            if (notify)
                foreach (MonoBehaviour mb in Behaviours()) Call(mb, "OnLevelWasLoaded", level);
        }

        static void Remove(GameObject go)
        {
            foreach (Transform t in go.transform.Walk())
            {
                t.gameObject.destroyed = true;
                foreach (Component c in t.gameObject.components) c.destroyed = true;
            }
        }

        internal static void Awake(Component c)
        {
            if (c.awoken || c.destroyed) return;
            c.awoken = true;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null) Call(mb, "Awake", null);
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && !mb.destroyed && mb.enabled && mb.awoken && go.activeInHierarchy) yield return mb;
                }
            }
        }

        /// <summary>Runs one frame of the player loop.</summary>
        public static void Frame()
        {
            Input.BeginFrame();
            Network.Poll();
            // Each frame advances every clock, realtimeSinceStartup included, by exactly
            // 1/FrameRate (1/60 s at the default), not by the real time elapsed as in Unity.
            float dt = 1f / FrameRate;
            Time.realtimeSinceStartup += dt;
            Time.BeginFrame(dt);
            foreach (MonoBehaviour mb in Behaviours().Where(b => !b.started).ToArray())
            {
                mb.started = true;
                Call(mb, "Start", null);
            }
            fixedBacklog += Time.deltaTime;
            // No upper bound limits how many fixed steps one frame may run, unlike Unity's
            // Time.maximumDeltaTime. At timeScale 1 and 60 frames per second, a frame adds about
            // 0.0167 s to the backlog, so most frames run no step and some run one.
            while (fixedBacklog >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0)
            {
                fixedBacklog -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                Time.fixedTime += Time.fixedDeltaTime;
                foreach (MonoBehaviour mb in Behaviours().Where(b => b.started)) Call(mb, "FixedUpdate", null);
                foreach (GameObject go in objects.ToArray())
                    if (!go.destroyed && go.activeInHierarchy)
                        foreach (Rigidbody rb in go.GetComponents<Rigidbody>()) rb.Step(Time.fixedDeltaTime);
                Time.inFixedStep = false;
            }
            foreach (MonoBehaviour mb in Behaviours().Where(b => b.started)) Call(mb, "Update", null);
            RunInvokes();
            RunCoroutines();
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (Animator a in go.GetComponents<Animator>()) if (a.enabled) a.Advance(Time.deltaTime);
            foreach (MonoBehaviour mb in Behaviours().Where(b => b.started)) Call(mb, "LateUpdate", null);
            GUI.BeginFrame();
            foreach (MonoBehaviour mb in Behaviours().Where(b => b.started)) Call(mb, "OnGUI", null);
            GUI.EndFrame();
            EndFrame();
            FrameCount++;
        }

        public static void Frames(int n) { for (int i = 0; i < n && !QuitRequested; i++) Frame(); }

        static void EndFrame()
        {
            foreach (Object o in destroyQueue.ToArray())
            {
                GameObject go = o as GameObject;
                if (go != null)
                {
                    if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                    Remove(go);
                }
                else
                {
                    Component c = o as Component;
                    if (c != null) { c.destroyed = true; c.gameObject.components.Remove(c); }
                }
            }
            destroyQueue.Clear();
            objects.RemoveAll(o => o.destroyed);
            invokes.RemoveAll(i => i.owner.destroyed);
            if (pendingLevel >= 0)
            {
                int level = pendingLevel;
                pendingLevel = -1;
                Load(level, true);
            }
        }

        static void RunInvokes()
        {
            foreach (Invocation inv in invokes.ToArray())
            {
                if (!invokes.Contains(inv) || inv.time > Time.time) continue;
                if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
                if (inv.rate < 0) invokes.Remove(inv);
                else inv.time = Time.time + inv.rate;
                if (inv.owner.enabled && inv.owner.gameObject.activeInHierarchy || inv.rate < 0)
                    Call(inv.owner, inv.method, null);
            }
        }

        static void RunCoroutines()
        {
            foreach (GameObject go in objects.ToArray())
                foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
                    foreach (Coroutine co in mb.coroutines.ToArray())
                        if (!mb.destroyed && go.activeInHierarchy && (co.waitUntil == null || co.waitUntil())) Step(co);
        }

        /// <summary>Runs a coroutine up to its next yield.</summary>
        internal static void Step(Coroutine co)
        {
            co.waitUntil = null;
            while (co.stack.Count > 0)
            {
                IEnumerator it = co.stack.Peek();
                bool more;
                try { more = it.MoveNext(); }
                catch (Exception e) { Report(co.owner, e); more = false; co.stack.Clear(); break; }
                if (!more) { co.stack.Pop(); continue; }
                object y = it.Current;
                if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
                if (y is WaitForSeconds) { float until = Time.time + ((WaitForSeconds)y).seconds; co.waitUntil = () => Time.time >= until; }
                else if (y is WWW) { WWW w = (WWW)y; co.waitUntil = () => w.isDone; }
                else if (y is Coroutine) { Coroutine c = (Coroutine)y; co.waitUntil = () => c.done; }
                return;
            }
            co.done = true;
            co.owner.coroutines.Remove(co);
        }

        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        internal static MethodInfo Method(Type t, string name)
        {
            string key = t.FullName + ":" + name;
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (Type c = t; c != null && m == null; c = c.BaseType)
                m = c.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            methods[key] = m;
            return m;
        }

        /// <summary>Calls a script's method by name, as Unity's messages do; false when it has none.</summary>
        internal static bool Call(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m = Method(mb.GetType(), name);
            if (m == null) return false;
            try
            {
                object[] args = m.GetParameters().Length == 0 ? null : new object[] { arg };
                object result = m.Invoke(mb, args);
                // Any message whose method returns an IEnumerator, Update included, is started as
                // a coroutine here; Unity does this only for some messages, such as Start.
                if (result is IEnumerator) mb.StartCoroutine((IEnumerator)result);
            }
            catch (TargetInvocationException e) { Report(mb, e.InnerException); }
            return true;
        }

        static readonly HashSet<string> reported = new HashSet<string>();

        /// <summary>Shows a script's exception; one repeated every frame is shown once, as the console's Collapse does.</summary>
        static void Report(MonoBehaviour mb, Exception e)
        {
            string at = (e.StackTrace ?? "").Split('\n').FirstOrDefault() ?? "";
            string line = e.GetType().Name + ": " + e.Message + " (" + mb.GetType().Name + " on " + mb.name + ") " + at.Trim();
            if (reported.Add(line)) Debug.LogError(line);
        }

        /// <summary>Sends a message to every active script, as the player does for OnApplicationPause.</summary>
        public static void Broadcast(string method, object arg)
        {
            foreach (MonoBehaviour mb in Behaviours().ToArray()) Call(mb, method, arg);
        }

        /// <summary>The mouse enters the named object's collider.</summary>
        public static void Hover(string name)
        {
            GameObject go = GameObject.Find(name);
            if (go == null || go.collider == null) { Print("Nothing to hover at " + name); return; }
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>()) Call(mb, "OnMouseEnter", null);
        }
    }

    public static class Time
    {
        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }
        public static float time { get { return inFixedStep ? fixedTime : frameTime; } }
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static float realtimeSinceStartup { get; internal set; }
        public static float fixedTime { get; internal set; }
        public static int frameCount { get { return Host.FrameCount; } }
        internal static bool inFixedStep;
        static float frameDelta, frameTime;

        internal static void BeginFrame(float dt)
        {
            frameDelta = dt * timeScale;
            frameTime += frameDelta;
        }

        internal static void Reset()
        {
            timeScale = 1f; fixedDeltaTime = 0.02f; realtimeSinceStartup = 0; fixedTime = 0;
            frameDelta = 0; frameTime = 0; inFixedStep = false;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed size, unlike Unity, which reports the actual resolution of the window or
        /// display.
        /// </summary>
        public static int width = 1280;
        public static int height = 720;
    }

    public enum RuntimePlatform { LinuxPlayer, WindowsPlayer, OSXPlayer, Android, IPhonePlayer }

    public enum SystemLanguage { English, Russian, Ukrainian, Belarusian, German, French, Spanish, Unknown }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }
        public static string loadedLevelName { get; internal set; }
        /// <summary>
        /// A fixed value, unlike Unity, which reports the platform the player runs on.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        /// <summary>Folder of the game's data; the host may point it elsewhere.</summary>
        public static string dataPath = Path.Combine(AppContext.BaseDirectory, "Data");

        /// <summary>The machine's language, from its locale settings.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string loc = new[] { "LC_ALL", "LC_MESSAGES", "LANG" }.Select(Environment.GetEnvironmentVariable).FirstOrDefault(v => !string.IsNullOrEmpty(v)) ?? "";
                switch (loc.Length >= 2 ? loc.Substring(0, 2) : loc)
                {
                    case "ru": return SystemLanguage.Russian;
                    case "uk": return SystemLanguage.Ukrainian;
                    case "be": return SystemLanguage.Belarusian;
                    case "de": return SystemLanguage.German;
                    case "fr": return SystemLanguage.French;
                    case "es": return SystemLanguage.Spanish;
                    default: return SystemLanguage.English;
                }
            }
        }

        /// <summary>Loads at the end of this frame; names match regardless of case.</summary>
        public static void LoadLevel(string name)
        {
            int i = Host.SceneIndex(name);
            if (i < 0) Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
            else Host.RequestLoad(i);
        }

        public static void LoadLevel(int index) { Host.RequestLoad(index); }
        /// <summary>
        /// Only prints a line, unlike Unity, which opens the URL in the system's browser.
        /// </summary>
        public static void OpenURL(string url) { Host.Print("URL opened: " + url); }

        public static void Quit()
        {
            Host.Print("Application quit");
            PlayerPrefs.Save();
            // Nothing exits here; the flag only ends the loop in Frames, unlike Unity's player,
            // which closes.
            Host.QuitRequested = true;
        }
    }

    /// <summary>Key-value settings kept in a file, written by Save and at quit.</summary>
    public static class PlayerPrefs
    {
        /// <summary>The file; the host may point it elsewhere.</summary>
        public static string FilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ufight", "playerprefs.txt");
        static Dictionary<string, string> values = new Dictionary<string, string>();

        internal static void Load()
        {
            values = new Dictionary<string, string>();
            if (!File.Exists(FilePath)) return;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                int tab = line.IndexOf('\t');
                if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
            }
        }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            File.WriteAllLines(FilePath, values.Select(kv => kv.Key + "\t" + kv.Value));
        }

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void SetInt(string key, int value) { values[key] = value.ToString(); }
        public static int GetInt(string key) { return GetInt(key, 0); }

        public static int GetInt(string key, int defaultValue)
        {
            string v; int i;
            return values.TryGetValue(key, out v) && int.TryParse(v, out i) ? i : defaultValue;
        }

        public static void DeleteAll() { values.Clear(); }
    }

    public static class SystemInfo
    {
        public static string operatingSystem { get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; } }
        /// <summary>Whether the device runs image effects; the host may turn it off.</summary>
        public static bool supportsImageEffects = true;
    }

    public static class QualitySettings
    {
        public static int currentLevel { get; private set; }
        /// <summary>
        /// Only records the index, unlike Unity, which switches the quality settings to that level.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { currentLevel = index; }
    }

    public static class Debug
    {
        public static void Log(object message) { Host.Print(message == null ? "Null" : message.ToString()); }
        public static void LogWarning(object message) { Host.Print("Warning: " + message); }
        public static void LogError(object message) { Host.Print("Error: " + message); }
    }
}
