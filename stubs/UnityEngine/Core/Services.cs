// Stand-in for the Unity engine (UnityEngine): plain, in-process; not the real engine.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    // Edges compare the held state of this frame with the previous one (taken at the start of Host.Frame).
    public static class Input
    {
        static bool held, now, before;

        public static Vector3 mousePosition { get; set; }

        // Host hook: the finger is down (true) or up from the next frame on.
        public static void SetMouseButton(bool held) => Input.held = held;

        public static bool GetMouseButton(int button) => button == 0 && now;
        public static bool GetMouseButtonDown(int button) => button == 0 && now && !before;
        public static bool GetMouseButtonUp(int button) => button == 0 && !now && before;

        internal static void NextFrame()
        {
            before = now;
            now = held;
        }

        internal static void Reset()
        {
            held = now = before = false;
            mousePosition = Vector3.zero;
        }
    }

    // Kept in <persistentDataPath>/PlayerPrefs.json, written on Save(), read again when the path changes.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, string> Values
        {
            get
            {
                if (loadedFrom != Application.persistentDataPath)
                {
                    loadedFrom = Application.persistentDataPath;
                    values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetString(string key, string value) => Values[key] = value;

        public static int GetInt(string key, int defaultValue = 0) =>
            Values.TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue;

        public static void SetInt(string key, int value) => Values[key] = value.ToString(CultureInfo.InvariantCulture);

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }

        public static void DeleteAll() => Values.Clear();
    }

    // Public fields, handed on to System.Text.Json.
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; }
        public static bool isPlaying => true;
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;

        // Host hook (setter): where PlayerPrefs and the services keep their files.
        public static string persistentDataPath { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "data");

        // The host opens the url: it is written to standard output.
        public static void OpenURL(string url) => System.Console.Out.WriteLine(url);
    }

    public static class Debug
    {
        public static void Log(object message) => System.Console.Error.WriteLine(message);
        public static void LogError(object message) => System.Console.Error.WriteLine(message);
    }

    public static class Resources
    {
        // No asset folders here: the scenes are built in code.
        public static T[] LoadAll<T>(string path) where T : Object => new T[0];
    }

    public class HideInInspector : System.Attribute { }
    public class SerializeField : System.Attribute { }
}
