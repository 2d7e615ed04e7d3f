// Stand-in for the Unity engine (UnityEngine): time, input, screen, application paths, player
// prefs, logging, device info and attributes. Settings come from environment variables:
// UNITY_DATA_DIR (data folder, default ./data) and UNITY_HOST_MAP (see Networking.cs).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// deltaTime is a fixed value the host may set, and Advance adds it to time once per frame.
        /// In Unity it is read-only and measures the real length of the last frame.
        /// </summary>
        public static float deltaTime { get; set; } = 0.02f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float time { get; private set; }
        public static int frameCount { get; private set; }
        internal static void Advance()
        {
            frameCount++;
            time += deltaTime;
        }
    }

    public enum KeyCode { None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Space, Return, Escape }

    public static class Input
    {
        static bool pressed, wasPressed, nextPressed;
        static Vector3 nextPosition;
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), nextKeys = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; private set; }
        /// <summary>
        /// Only button 0 is tracked here, so buttons 1 and 2 always read false, unlike Unity, which
        /// reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && pressed && !wasPressed;
        public static bool GetMouseButton(int button) => button == 0 && pressed;
        public static bool GetMouseButtonUp(int button) => button == 0 && !pressed && wasPressed;
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

        internal static void Set(Vector3 position, bool down)
        {
            nextPosition = position;
            nextPressed = down;
        }
        internal static void Press(KeyCode key) => nextKeys.Add(key);
        internal static void BeginFrame()
        {
            wasPressed = pressed;
            pressed = nextPressed;
            mousePosition = nextPosition;
            keys.Clear();
            keys.UnionWith(nextKeys);
            nextKeys.Clear();
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        /// <summary>
        /// The screen starts at 1080 by 1920 and SetResolution changes it at once, while Unity
        /// reports the real display and applies SetResolution once the current frame ends.
        /// </summary>
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;
        public static int sleepTimeout { get; set; }
        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
        public static void SetResolution(int w, int h, bool fullscreen)
        {
            width = w;
            height = h;
        }
    }

    public enum RuntimePlatform { LinuxPlayer, WindowsPlayer, Android, IPhonePlayer }

    public static class Application
    {
        static string dataFolder;
        /// <summary>The folder that holds prefs and the app's folders; set by UNITY_DATA_DIR or by the host.</summary>
        public static string dataFolderSetting
        {
            get => dataFolder ??= Path.GetFullPath(Environment.GetEnvironmentVariable("UNITY_DATA_DIR") ?? "data");
            set
            {
                dataFolder = Path.GetFullPath(value);
                PlayerPrefs.Reload();
            }
        }
        static string Folder(string sub)
        {
            string path = Path.Combine(dataFolderSetting, sub);
            Directory.CreateDirectory(path);
            return path;
        }
        /// <summary>
        /// Platform, version and identifier are fixed values here, where Unity reads them from the
        /// running build and its player settings.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static string version => "1.0";
        public static string identifier => "com.studio.picturecross";
        /// <summary>
        /// These folders lie under the data folder and are created when first read, while Unity
        /// points them at the build's own folders and the platform's app storage.
        /// </summary>
        public static string dataPath => Folder("Assets");
        public static string persistentDataPath => Folder("Persistent");
        public static string streamingAssetsPath => Folder(Path.Combine("Assets", "StreamingAssets"));
        public static int targetFrameRate { get; set; }
        /// <summary>
        /// Only a log line is written here; Unity opens the address in the device's browser or its
        /// handler for that address.
        /// </summary>
        public static void OpenURL(string url) => Debug.output("OpenURL: " + url);
    }

    /// <summary>Kept in memory and written to prefs.json in the data folder at the end of each frame and on Save.</summary>
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }
        static Store store;
        static bool dirty;
        static string FilePath => Path.Combine(Application.dataFolderSetting, "prefs.json");
        static Store Data
        {
            get
            {
                if (store == null)
                    store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
                return store;
            }
        }
        internal static void Reload() { store = null; dirty = false; }
        static void Remove(string key)
        {
            Data.ints.Remove(key);
            Data.floats.Remove(key);
            Data.strings.Remove(key);
            dirty = true;
        }
        public static int GetInt(string key, int defaultValue = 0) => Data.ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Data.floats.TryGetValue(key, out var v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Data.strings.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) { Remove(key); Data.ints[key] = value; }
        public static void SetFloat(string key, float value) { Remove(key); Data.floats[key] = value; }
        public static void SetString(string key, string value) { Remove(key); Data.strings[key] = value; }
        public static bool HasKey(string key) => Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key);
        public static void DeleteKey(string key) => Remove(key);
        public static void DeleteAll()
        {
            store = new Store();
            dirty = true;
        }
        internal static void Flush()
        {
            if (dirty)
                Save();
        }
        public static void Save()
        {
            if (store == null)
                return;
            Directory.CreateDirectory(Application.dataFolderSetting);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(store));
            dirty = false;
        }
    }

    public interface ILogger
    {
        bool logEnabled { get; set; }
    }

    public static class Debug
    {
        class Logger : ILogger
        {
            public bool logEnabled { get; set; } = true;
        }
        public static ILogger unityLogger { get; } = new Logger();
        /// <summary>Where log lines go; standard output unless the host says otherwise.</summary>
        public static Action<string> output = Console.WriteLine;
        static void Write(string line)
        {
            if (unityLogger.logEnabled)
                output(line);
        }
        public static void Log(object message) => Write(Format(message));
        public static void LogWarning(object message) => Write("Warning: " + Format(message));
        public static void LogError(object message) => Write("Error: " + Format(message));
        public static void LogException(Exception exception) => Write("Exception: " + exception.GetType().Name + ": " + exception.Message + "\n" + exception.StackTrace);
        static string Format(object message) => message is IFormattable f ? f.ToString(null, CultureInfo.InvariantCulture) : message?.ToString() ?? "Null";
    }

    public static class SystemInfo
    {
        /// <summary>Made once per data folder, as a device keeps its id.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                string path = Path.Combine(Application.dataFolderSetting, "device-id");
                if (!File.Exists(path))
                {
                    Directory.CreateDirectory(Application.dataFolderSetting);
                    File.WriteAllText(path, Guid.NewGuid().ToString("N"));
                }
                return File.ReadAllText(path).Trim();
            }
        }
    }

    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    /// <summary>Straight lines between keys, held flat past the ends.</summary>
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        public static AnimationCurve Linear(float t0, float v0, float t1, float v1) => new AnimationCurve(new Keyframe(t0, v0), new Keyframe(t1, v1));
        public float Evaluate(float t)
        {
            if (keys == null || keys.Length == 0)
                return 0;
            if (t <= keys[0].time)
                return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (t <= keys[i].time)
                {
                    var a = keys[i - 1];
                    var b = keys[i];
                    return a.value + (b.value - a.value) * (t - a.time) / (b.time - a.time);
                }
            return keys[keys.Length - 1].value;
        }
    }

    /// <summary>Java calls exist only on Android; here they fail as they would off the device.</summary>
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args) => throw new Exception("AndroidJavaObject: no Java VM on this platform");
        public T Call<T>(string method, params object[] args) => throw new Exception("AndroidJavaObject: no Java VM on this platform");
        public void Call(string method, params object[] args) => throw new Exception("AndroidJavaObject: no Java VM on this platform");
        public T GetStatic<T>(string field) => throw new Exception("AndroidJavaObject: no Java VM on this platform");
        public T CallStatic<T>(string method, params object[] args) => throw new Exception("AndroidJavaObject: no Java VM on this platform");
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    /// <summary>Reads a file: or jar: address (the jar part fails here, as there is no package).</summary>
    public class WWW
    {
        public bool isDone => true;
        public byte[] bytes { get; }
        public WWW(string url)
        {
            string path = url.StartsWith("file://") ? url.Substring(7) : url;
            // The file is read at once, and a missing one gives empty bytes with no error, unlike
            // Unity, where a failed load sets WWW's error.
            bytes = File.Exists(path) ? File.ReadAllBytes(path) : new byte[0];
        }
    }

    [AttributeUsage(AttributeTargets.All)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class NonReorderableAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public abstract class PropertyAttribute : Attribute { }
    public class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    public class SpaceAttribute : PropertyAttribute { public SpaceAttribute() { } }
    public class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
    public class TextAreaAttribute : PropertyAttribute { public TextAreaAttribute(int minLines, int maxLines) { } }

    /// <summary>Names an editor menu item; the host's menu command runs it.</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class ContextMenu : Attribute
    {
        public readonly string menuItem;
        public ContextMenu(string itemName) { menuItem = itemName; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
        public int order;
    }
}
