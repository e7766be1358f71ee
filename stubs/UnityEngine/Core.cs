// Stand-in for the Unity engine (UnityEngine): Time, Debug, PlayerPrefs, Application, Input, Screen, SystemInfo,
// the attributes the scripts use and UnityEvent.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal static bool inFixedStep;
        internal static float frameDeltaTime;
        internal static float fixedTime;
        static float frameTime;

        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDeltaTime; } }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get { return inFixedStep ? fixedTime : frameTime; } internal set { frameTime = value; } }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }

        internal static void ResetForHost()
        {
            inFixedStep = false;
            frameDeltaTime = fixedTime = frameTime = 0f;
            timeScale = 1f;
            unscaledDeltaTime = realtimeSinceStartup = 0f;
            frameCount = 0;
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Always true here, whereas Unity gives true only in the editor and in development builds.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }

        public static void Log(object message) { Console.WriteLine(message); }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
            EngineHost.Errors.Add(Convert.ToString(message));
        }

        /// <summary>
        /// Draws nothing, whereas Unity shows the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
    }

    /// <summary>Keeps each value in memory and writes them all to the host's file on every change.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string file;

        internal static void Load(string path)
        {
            file = path;
            values.Clear();
            if (path == null || !File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Split(new[] { '\t' }, 3);
                if (parts.Length < 3) continue;
                string text = Uri.UnescapeDataString(parts[2]);
                values[Uri.UnescapeDataString(parts[1])] = parts[0] == "int" ? int.Parse(text, CultureInfo.InvariantCulture)
                    : parts[0] == "float" ? (object)float.Parse(text, CultureInfo.InvariantCulture) : text;
            }
        }

        public static void Save()
        {
            if (file == null) return;
            File.WriteAllLines(file, values.Select(p => (p.Value is int ? "int" : p.Value is float ? "float" : "string") + "\t"
                + Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
        }

        /// <summary>
        /// Every change is written to the file at once, whereas Unity writes to disk only on Save
        /// or on quitting.
        /// </summary>
        static void Set(string key, object value) { values[key] = value; Save(); }

        static T Get<T>(string key, T defaultValue)
        {
            object value;
            return values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
        }

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
    }

    /// <summary>
    /// Unity's enum lists many more languages and numbers them differently.
    /// </summary>
    public enum SystemLanguage { Chinese, English, Russian, Unknown }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }
        public static int targetFrameRate { get; set; }

        public static string dataPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Data"); }
        }

        public static string temporaryCachePath
        {
            get { return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "game-cache")).FullName; }
        }

        public static SystemLanguage systemLanguage
        {
            get
            {
                // Any LANG value other than Russian or Chinese gives English, whereas Unity reads
                // the system locale and can return other languages or Unknown.
                string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
                return lang.StartsWith("ru") ? SystemLanguage.Russian : lang.StartsWith("zh") ? SystemLanguage.Chinese : SystemLanguage.English;
            }
        }

        public static void LoadLevel(int index)
        {
            Debug.Log("Application.LoadLevel(" + index + ")");
            EngineHost.RequestLevel(index);
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit()");
            EngineHost.QuitRequested = true;
        }

        /// <summary>
        /// The call only logs, whereas Unity opens the link.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL(" + url + ")"); }
    }

    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, LeftArrow = 276, RightArrow = 275, UpArrow = 273, DownArrow = 274, LeftControl = 306, RightControl = 305 }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        internal static void BeginFrame()
        {
            down.Clear();
            down.UnionWith(pressed);
            pressed.Clear();
        }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

        /// <summary>
        /// An axis the host never set gives 0 here, whereas Unity throws for an axis that is not
        /// set up.
        /// </summary>
        public static float GetAxisRaw(string axisName)
        {
            float value;
            return axes.TryGetValue(axisName, out value) ? value : 0f;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Both values are fixed here, whereas Unity reports the real screen or window.
        /// </summary>
        public static int width { get { return 960; } }
        public static float dpi { get { return 326f; } }
    }

    public static class SystemInfo
    {
        public static string operatingSystem { get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; } }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }
}

namespace UnityEngine.Events
{
    // Nothing adds a listener: invoking has nothing to call.
    [Serializable]
    public class UnityEvent
    {
        public void Invoke() { }
    }
}
