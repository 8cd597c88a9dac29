// Stand-in for the Unity engine (UnityEngine): simulated time, input fed by the host, the application and its
// scenes, PlayerPrefs (kept in a file when the host names one), layer names from the game's settings, logging.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        static float scale = 1;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeSinceLevelLoad { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get { return scale; } set { scale = Math.Max(0, value); } }

        internal static void Advance(float seconds)
        {
            unscaledDeltaTime = seconds;
            realtimeSinceStartup += seconds;
            deltaTime = seconds * scale;
            time += deltaTime;
            timeSinceLevelLoad += deltaTime;
        }
        internal static void Reset()
        {
            scale = 1; time = 0; deltaTime = 0; unscaledDeltaTime = 0; realtimeSinceStartup = 0; timeSinceLevelLoad = 0; fixedDeltaTime = 0.02f;
        }
    }

    public enum KeyCode { A, D, S, W, Z, Return, KeypadEnter, Escape, UpArrow, DownArrow, LeftArrow, RightArrow }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();

        public static bool multiTouchEnabled { get; set; }
        public static Touch[] touches { get { return new Touch[0]; } }
        public static Vector3 acceleration { get; set; } = new Vector3(0, -1, 0);

        public static bool GetKeyDown(KeyCode key) { return down.Contains("key:" + key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains("key:" + key); }
        public static bool GetButtonDown(string buttonName) { return down.Contains("button:" + buttonName); }
        public static bool GetButtonUp(string buttonName) { return up.Contains("button:" + buttonName); }
        public static bool GetMouseButtonDown(int button) { return down.Contains("mouse:" + button); }
        public static bool GetMouseButtonUp(int button) { return up.Contains("mouse:" + button); }

        /// <summary>The host presses (true) or releases (false) a key for the coming frame.</summary>
        public static void SetKey(KeyCode key, bool pressed) { Set("key:" + key, pressed); }
        /// <summary>The host presses or releases one of the project's named buttons ("Swing Left (Player 1)", "Pause Game" ...).</summary>
        public static void SetButton(string buttonName, bool pressed) { Set("button:" + buttonName, pressed); }
        public static void SetMouseButton(int button, bool pressed) { Set("mouse:" + button, pressed); }

        static void Set(string id, bool pressed)
        {
            if (pressed && held.Add(id)) down.Add(id);
            if (!pressed && held.Remove(id)) up.Add(id);
        }
        internal static void EndFrame() { down.Clear(); up.Clear(); }
        internal static void Reset() { held.Clear(); down.Clear(); up.Clear(); }
    }

    public enum RuntimePlatform { WindowsPlayer, LinuxPlayer, OSXPlayer, IPhonePlayer, Android }

    public static class Application
    {
        /// <summary>
        /// Always LinuxPlayer, whatever the host runs on, unlike Unity, which reports the actual
        /// platform.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static int loadedLevel { get { return Engine.SceneIndex; } }
        public static string loadedLevelName { get { return Engine.SceneName; } }
        public static void LoadLevel(string name) { Engine.RequestLoad(name); }
        public static void LoadLevel(int index) { Engine.RequestLoad(index); }
        public static void Quit() { Engine.QuitRequested = true; }
        /// <summary>
        /// Only logs the address, unlike Unity, which opens it in the system browser.
        /// </summary>
        public static void OpenURL(string url) { Engine.Log("Open URL: " + url); }
        /// <summary>
        /// Only logs the file name; no image is written, unlike Unity, which saves a screenshot
        /// file.
        /// </summary>
        public static void CaptureScreenshot(string filename) { Engine.Log("Screenshot: " + filename); }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        static string file;
        static bool dirty;

        /// <summary>The host keeps the preferences in this file: they are read now and written at the end of each frame.</summary>
        public static void UseFile(string path)
        {
            file = path;
            values.Clear();
            if (path != null && File.Exists(path))
                foreach (string line in File.ReadAllLines(path))
                {
                    int tab = line.IndexOf('\t');
                    if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
                }
        }

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteAll() { values.Clear(); dirty = true; }
        public static void SetInt(string key, int value) { values[key] = "i" + value.ToString(CultureInfo.InvariantCulture); dirty = true; }
        public static void SetString(string key, string value) { values[key] = "s" + value; dirty = true; }
        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out string v) && v[0] == 'i' ? int.Parse(v.Substring(1), CultureInfo.InvariantCulture) : defaultValue;
        }
        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out string v) && v[0] == 's' ? v.Substring(1) : defaultValue;
        }
        /// <summary>
        /// Nothing is kept unless the host named a file with UseFile, unlike Unity, which keeps
        /// preferences in the platform's own storage.
        /// </summary>
        public static void Save()
        {
            if (!dirty || file == null) return;
            File.WriteAllLines(file, values.Select(kv => kv.Key + "\t" + kv.Value));
            dirty = false;
        }
    }

    public static class LayerMask
    {
        static string[] layers;

        // The layer names are the game's own settings (ProjectSettings/TagManager.asset beside the program).
        public static int NameToLayer(string layerName)
        {
            if (layers == null)
            {
                string[] lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "TagManager.asset"));
                layers = lines.SkipWhile(l => l.Trim() != "layers:").Skip(1).TakeWhile(l => l.StartsWith("  - ") || l == "  -")
                              .Select(l => l.Length > 4 ? l.Substring(4).Trim() : "").ToArray();
            }
            return Array.IndexOf(layers, layerName);
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Log(message?.ToString()); }
        public static void LogWarning(object message) { Engine.Log("Warning: " + message); }
    }

    public static class Resources
    {
        public static Object[] FindObjectsOfTypeAll(Type type) { return Engine.FindAll(type, true); }
    }
}
