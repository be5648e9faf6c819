// Stand-in for the Unity engine: the frame loop, level loading, input, GUI and saved settings.
// Engine is the host's side, which the player drives; the rest are the members the scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// The builder of each level, registered by the host; names match without regard to case.
        /// </summary>
        public static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
        public static bool quit;
        internal static string pendingLevel;
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static void Reset()
        {
            GameObject.live.Clear();
            levels.Clear();
            Resources.assets.Clear();
            touching.Clear();
            PlayerPrefs.loadedFrom = null;
            pendingLevel = null;
            quit = false;
            Application.loadedLevelName = null;
            Time.time = Time.timeSinceLevelLoad = 0;
            Input.held.Clear();
            Input.down.Clear();
            Input.inputString = "";
            Input.mousePosition = Vector3.zero;
        }

        public static void Frame()
        {
            if (pendingLevel != null) Load();
            foreach (MonoBehaviour script in Scripts().Where(s => !s.started))
            {
                script.started = true;
                Send(script, "Start");
            }
            foreach (MonoBehaviour script in Scripts().Where(s => s.started)) Send(script, "Update");
            // Unity runs physics and sends contact messages before Update. Here they follow the
            // frame's Update pass.
            Physics();
            GUI.drawn.Clear();
            foreach (MonoBehaviour script in Scripts()) Send(script, "OnGUI");
            Sweep();
            Time.time += Time.deltaTime;
            Time.timeSinceLevelLoad += Time.deltaTime;
        }

        private static void Load()
        {
            foreach (GameObject g in GameObject.live)
                if (g.transform.parent == null && !g.kept) g.destroying = true;
            Sweep();
            string name = levels.Keys.First(key => levels.Comparer.Equals(key, pendingLevel));
            pendingLevel = null;
            levels[name]();
            Application.loadedLevelName = name;
            Time.timeSinceLevelLoad = 0;
        }

        private static List<MonoBehaviour> Scripts()
        {
            return GameObject.live.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
        }

        /// <summary>
        /// Calls the message's method where the script declares it, with or without the argument.
        /// </summary>
        internal static void Send(Component target, string message, object argument = null)
        {
            if (!target.gameObject.alive) return;
            MethodInfo method = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return;
            object[] arguments = method.GetParameters().Length == 0 ? null : new[] { argument };
            method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, arguments, null);
        }

        private static void Physics()
        {
            List<Collider> colliders = GameObject.live.Where(g => g.alive).SelectMany(g => g.components).OfType<Collider>().ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if (colliders[i].Overlaps(colliders[j])) now.Add((colliders[i], colliders[j]));
            foreach ((Collider a, Collider b) in now)
            {
                bool trigger = a.isTrigger || b.isTrigger;
                // Unity hands OnCollisionEnter a Collision, also sends OnCollisionStay and
                // OnCollisionExit, and needs a Rigidbody for any contact message. This stub passes
                // the other Collider, sends only the enter message for solid pairs, and needs no
                // Rigidbody.
                if (!touching.Contains((a, b))) Contact(a, b, trigger ? "OnTriggerEnter" : "OnCollisionEnter");
                else if (trigger) Contact(a, b, "OnTriggerStay");
            }
            foreach ((Collider a, Collider b) in touching)
                if (!now.Contains((a, b)) && (a.isTrigger || b.isTrigger) && a.gameObject.alive && b.gameObject.alive) Contact(a, b, "OnTriggerExit");
            touching = now;
        }

        private static void Contact(Collider a, Collider b, string message)
        {
            foreach (MonoBehaviour script in a.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(script, message, b);
            foreach (MonoBehaviour script in b.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(script, message, a);
        }

        private static void Sweep()
        {
            foreach (GameObject g in GameObject.live.Where(g => g.destroying)) g.transform.parent?.children.Remove(g.transform);
            GameObject.live.RemoveAll(g => !g.alive);
        }
    }

    public static class Application
    {
        public static string loadedLevelName;

        /// <summary>
        /// Takes effect at the start of the next frame.
        /// </summary>
        public static void LoadLevel(string name)
        {
            Engine.pendingLevel = name;
        }

        public static void Quit()
        {
            Engine.quit = true;
        }
    }

    public static class Time
    {
        /// <summary>
        /// This is fixed at 0.02 seconds, so 50 frames add one second; Unity measures deltaTime for
        /// each frame.
        /// </summary>
        public const float deltaTime = 0.02f;

        public static float time { get; internal set; }

        public static float timeSinceLevelLoad { get; internal set; }
    }

    /// <summary>
    /// Set by the host before each frame: keys held, keys pressed this frame, text typed, mouse.
    /// </summary>
    public static class Input
    {
        public static HashSet<string> held = new HashSet<string>();
        public static HashSet<string> down = new HashSet<string>();
        public static string inputString = "";
        public static Vector3 mousePosition;

        public static bool anyKeyDown => down.Count > 0;

        public static bool GetKey(string name) => held.Contains(name);

        public static bool GetKeyDown(string name) => down.Contains(name);
    }

    public static class Screen
    {
        /// <summary>
        /// The stub always reports 1024 by 768, while Unity reports the real window size.
        /// </summary>
        public static int width => 1024;

        public static int height => 768;
    }

    /// <summary>
    /// Records what the frame drew, for the host to show: label text, box rectangle, texture name.
    /// </summary>
    public static class GUI
    {
        public static readonly List<string> drawn = new List<string>();

        public static void Label(Rect position, string text)
        {
            drawn.Add("\"" + text + "\"");
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            Label(position, text);
        }

        public static void Box(Rect position, string text, GUIStyle style)
        {
            drawn.Add("box " + position);
        }

        public static void DrawTexture(Rect position, Texture2D image)
        {
            drawn.Add(image.name);
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return assets.TryGetValue(path, out Object asset) ? asset : null;
        }

        /// <summary>
        /// Registers an asset for the host; a game object leaves the scene and is only copied.
        /// </summary>
        public static void Add(string path, Object asset)
        {
            assets[path] = asset;
            (asset as GameObject)?.Unlist();
        }
    }

    /// <summary>
    /// Saved settings, kept as key and value lines in a plain text file.
    /// </summary>
    public static class PlayerPrefs
    {
        public static string path = "PlayerPrefs.txt";
        internal static string loadedFrom;
        private static Dictionary<string, string> values;

        private static Dictionary<string, string> Values()
        {
            if (loadedFrom != path)
            {
                values = File.Exists(path) ? File.ReadLines(path).Select(line => line.Split('\t', 2)).ToDictionary(pair => pair[0], pair => pair[1]) : new Dictionary<string, string>();
                loadedFrom = path;
            }
            return values;
        }

        public static bool HasKey(string key) => Values().ContainsKey(key);

        public static string GetString(string key) => Values().TryGetValue(key, out string value) ? value : "";

        public static int GetInt(string key) => int.TryParse(GetString(key), out int value) ? value : 0;

        public static void SetString(string key, string value)
        {
            Values()[key] = value;
            // The whole file is rewritten on every set. Unity keeps changes until PlayerPrefs.Save
            // or quit and stores them in a platform location rather than a text file.
            File.WriteAllLines(path, values.Select(pair => pair.Key + "\t" + pair.Value));
        }

        public static void SetInt(string key, int value)
        {
            SetString(key, value.ToString());
        }
    }
}
