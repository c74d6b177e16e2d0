// Stand-in for the Unity engine (UnityEngine): input fed by the host, screen, application, logging, saved data and resources.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId { get; set; }

        public Vector2 position { get; set; }

        public Vector2 deltaPosition { get; set; }

        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        /// <summary>The touches of the current frame; stand-in only setter: the host sets them for the next Frame.</summary>
        public static Touch[] touches { get; set; } = new Touch[0];

        /// <summary>
        /// This reads the same one-frame set as GetKeyDown, so a key counts as held only in the
        /// frame after Press, unlike Unity, where GetKey stays true for as long as the key is held.
        /// </summary>
        public static bool GetKey(KeyCode key) => down.Contains(key);

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        internal static void Press(KeyCode key) => pressed.Add(key);

        internal static void BeginFrame()
        {
            down.UnionWith(pressed);
            pressed.Clear();
        }

        internal static void EndFrame()
        {
            down.Clear();
            touches = new Touch[0];
        }

        internal static void Clear()
        {
            pressed.Clear();
            EndFrame();
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed at 1080 by 1920, unlike Unity, which reports the real screen or
        /// window.
        /// </summary>
        public static int width => 1080;

        public static int height => 1920;
    }

    public enum SystemLanguage
    {
        Catalan = 7,
        Chinese = 6,
        Dutch = 9,
        English = 10,
        French = 14,
        German = 15,
        Italian = 21,
        Japanese = 22,
        Portuguese = 28,
        Russian = 30,
        Spanish = 34,
        Unknown = 42
    }

    public static class Application
    {
        private static readonly Dictionary<string, SystemLanguage> languages = new Dictionary<string, SystemLanguage>
        {
            { "ca", SystemLanguage.Catalan }, { "zh", SystemLanguage.Chinese }, { "nl", SystemLanguage.Dutch },
            { "en", SystemLanguage.English }, { "fr", SystemLanguage.French }, { "de", SystemLanguage.German },
            { "it", SystemLanguage.Italian }, { "ja", SystemLanguage.Japanese }, { "pt", SystemLanguage.Portuguese },
            { "ru", SystemLanguage.Russian }, { "es", SystemLanguage.Spanish }
        };

        /// <summary>Stand-in only setter: the host says whether the game runs as in the editor.</summary>
        public static bool isEditor { get; set; }

        public static SystemLanguage systemLanguage
        {
            get
            {
                var code = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
                // Languages other than the eleven in the map give Unknown, unlike Unity, which has
                // entries for many more; the invariant culture, whose code is "iv", counts as
                // English.
                return languages.TryGetValue(code, out var language) ? language : code == "iv" ? SystemLanguage.English : SystemLanguage.Unknown;
            }
        }

        /// <summary>
        /// This does nothing, unlike Unity, where Quit closes a built player.
        /// </summary>
        public static void Quit()
        {
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);

        public static void LogError(object message) => Console.WriteLine("Error: " + message);

        /// <summary>One line: the exception and the innermost frame outside the runtime's own code.</summary>
        public static void LogException(Exception exception) =>
            Console.WriteLine("Exception: " + exception.GetType().Name + ": " + exception.Message + " "
                + (exception.StackTrace ?? "").Split('\n').Select(line => line.Trim()).FirstOrDefault(line => !line.StartsWith("at System.")));

        /// <summary>
        /// This draws nothing, unlike Unity, which shows the ray in the editor's Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }
    }

    /// <summary>Kept in the file named by UNITY_PLAYERPREFS, else PlayerPrefs.txt in the working directory; written on each change.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values;
        private static string loadedFrom;

        private static string FilePath => Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") is string path && path.Length > 0
            ? path
            : Path.Combine(Directory.GetCurrentDirectory(), "PlayerPrefs.txt");

        private static Dictionary<string, string> Values
        {
            get
            {
                var path = FilePath;
                if (values == null || loadedFrom != path)
                {
                    loadedFrom = path;
                    values = File.Exists(path)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) ?? new Dictionary<string, string>()
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        /// <summary>
        /// Ints and strings share one store, so GetInt parses a numeric string set by SetString and
        /// GetString returns an int's digits, unlike Unity, which keeps the types apart and gives
        /// the default.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0) =>
            Values.TryGetValue(key, out var value) && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var result)
                ? result
                : defaultValue;

        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var value) ? value : defaultValue;

        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));

        public static void SetString(string key, string value) => Set(key, value);

        public static bool HasKey(string key) => Values.ContainsKey(key);

        private static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));

        private static void Set(string key, string value)
        {
            Values[key] = value;
            Save();
        }

        internal static void Forget() => values = null;
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }

        public override string ToString() => text;
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>Stand-in only: the host registers an asset under a Resources path; a GameObject becomes a prefab (Engine.AsPrefab).</summary>
        public static void Register(string path, Object asset)
        {
            if (asset is GameObject || asset is Component) Engine.AsPrefab(asset);
            assets[path] = asset;
        }

        /// <summary>
        /// A registered asset; else a TextAsset from Resources/path(.txt|.json|.bytes) beside the program; else, for a
        /// component type, a blank prefab: an object named after the type holding it, its serialized references blank.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            if (assets.TryGetValue(path, out var asset))
            {
                if (asset is T found) return found;
                var go = asset as GameObject ?? (asset as Component)?.gameObject;
                if (go != null && typeof(Component).IsAssignableFrom(typeof(T))) return (T)(object)go.GetComponent(typeof(T));
                return null;
            }
            if (typeof(T).IsAssignableFrom(typeof(TextAsset)))
            {
                foreach (var extension in new[] { ".txt", ".json", ".bytes", "" })
                {
                    var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + extension);
                    if (File.Exists(file)) return (T)(object)new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
                }
            }
            if (typeof(Component).IsAssignableFrom(typeof(T)) && !typeof(T).IsAbstract)
            {
                var prefab = Engine.AsPrefab(new GameObject(typeof(T).Name));
                var component = prefab.AddComponent(typeof(T));
                Engine.FillBlanks(component);
                assets[path] = prefab;
                return (T)(object)component;
            }
            return null;
        }

        internal static void Clear() => assets.Clear();
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type m_Type0;

        /// <summary>
        /// Only the one-type constructor exists, unlike Unity's attribute, which also takes two or
        /// three required types.
        /// </summary>
        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName)
        {
        }
    }
}
