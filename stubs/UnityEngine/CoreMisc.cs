// Stand-in for the Unity engine API (UnityEngine): Time, Debug, Input, KeyCode, Application,
// PlayerPrefs (kept in a file), RenderSettings and the inspector attributes, written from the
// callers' needs; not Unity's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class Time
    {
        internal static double now;
        internal static float fixedAccumulated;

        public static float time => (float)now;

        public static float deltaTime { get; internal set; }

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float timeScale { get; set; } = 1f;

        internal static int frameCount { get; set; }

        internal static void Reset()
        {
            now = 0;
            fixedAccumulated = 0f;
            deltaTime = 0f;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
            frameCount = 0;
        }
    }

    public class Debug
    {
        public static void Log(object message) => Console.WriteLine(Text(message));

        public static void LogWarning(object message) => Console.WriteLine("Warning: " + Text(message));

        public static void LogError(object message) => Console.WriteLine("Error: " + Text(message));

        /// <summary>
        /// The three drawing calls do nothing here, whereas Unity draws these lines in the Scene
        /// view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration)
        {
        }

        static string Text(object message) => message is null ? "Null" : message.ToString();
    }

    public enum KeyCode
    {
        T = 116,
    }

    public class Input
    {
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        // No mouse here: the pointer rests at the screen's corner, its axes read 0 and its buttons
        // are never pressed.
        public static Vector3 mousePosition => Vector3.zero;

        public static float GetAxis(string axisName) => 0f;

        public static bool GetMouseButtonDown(int button) => false;

        public static bool GetKey(KeyCode key) => keys.Contains(key);

        /// <summary>
        /// Unity's Input has no such setter; in this stub GetKey reports a key as held from
        /// SetKey(key, true) until SetKey(key, false) or Clear.
        /// </summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
                keys.Add(key);
            else
                keys.Remove(key);
        }

        internal static void Clear()
        {
            keys.Clear();
        }
    }

    public class Application
    {
        /// <summary>
        /// A fixed value here, whereas Unity returns the bundle identifier set for the built
        /// application.
        /// </summary>
        public static string identifier => "com.example.game";

        /// <summary>
        /// Only sets a flag on Host, whereas Unity closes the running player.
        /// </summary>
        public static void Quit() => Host.QuitRequested = true;

        /// <summary>
        /// Records and prints the URL, whereas Unity opens it with the system's default handler.
        /// </summary>
        public static void OpenURL(string url)
        {
            Host.OpenedUrls.Add(url);
            Console.WriteLine("OpenURL: " + url);
        }
    }

    // Kept in a file, one key a line: i, f or s (int, float or string), key and value, tab-separated and escaped.
    public class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string loadedFrom;

        static string FilePath => Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") is string p && p.Length > 0
            ? p
            : Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

        // Loaded on first use, and again if UNITY_PLAYERPREFS names another file.
        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null && loadedFrom == FilePath)
                    return values;
                values = new Dictionary<string, object>();
                loadedFrom = FilePath;
                foreach (string line in File.Exists(loadedFrom) ? File.ReadAllLines(loadedFrom) : new string[0])
                {
                    string[] parts = line.Split('\t');
                    if (parts.Length != 3)
                        continue;
                    string key = Uri.UnescapeDataString(parts[1]);
                    string text = Uri.UnescapeDataString(parts[2]);
                    if (parts[0] == "i" && int.TryParse(text, out int n))
                        values[key] = n;
                    else if (parts[0] == "f" && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float f))
                        values[key] = f;
                    else if (parts[0] == "s")
                        values[key] = text;
                }
                return values;
            }
        }

        /// <summary>
        /// Runs after every change, rewriting the file each time, whereas Unity writes to disk on
        /// quit or on PlayerPrefs.Save.
        /// </summary>
        static void Save()
        {
            var text = new StringBuilder();
            foreach (KeyValuePair<string, object> pair in Values)
            {
                text.Append(pair.Value is int ? "i\t" : pair.Value is float ? "f\t" : "s\t").Append(Uri.EscapeDataString(pair.Key)).Append('\t')
                    .Append(Uri.EscapeDataString(Convert.ToString(pair.Value, CultureInfo.InvariantCulture))).Append('\n');
            }
            string dir = Path.GetDirectoryName(loadedFrom);
            if (!string.IsNullOrEmpty(dir))
                Directory.CreateDirectory(dir);
            File.WriteAllText(loadedFrom, text.ToString());
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            Save();
        }

        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out object v) && v is int n ? n : defaultValue;

        public static void SetFloat(string key, float value)
        {
            Values[key] = value;
            Save();
        }

        public static float GetFloat(string key, float defaultValue) => Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;

        public static void SetString(string key, string value)
        {
            Values[key] = value ?? "";
            Save();
        }

        public static string GetString(string key) => Values.TryGetValue(key, out object v) && v is string s ? s : "";

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }
    }

    public sealed class RenderSettings : Object
    {
        public static Material skybox { get; set; }
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public abstract class PropertyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
    public class HeaderAttribute : PropertyAttribute
    {
        /// <summary>
        /// These attribute constructors discard their arguments, whereas Unity's keep them in
        /// public fields (header, min and max, height, tooltip) for the inspector.
        /// </summary>
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public sealed class RangeAttribute : PropertyAttribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Class | AttributeTargets.Struct, Inherited = true, AllowMultiple = true)]
    public class SpaceAttribute : PropertyAttribute
    {
        public SpaceAttribute(float height)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public class TooltipAttribute : PropertyAttribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    public sealed class SerializeField : Attribute
    {
    }

    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal Type type;

        public RequireComponent(Type requiredComponent) => type = requiredComponent;
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }

        public string fileName { get; set; }
    }
}
