// Stand-in of the Unity engine (not Unity itself): values, input set by host/, time, logging,
// saved preferences and resources.
using System.Globalization;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00}, {2:0.00})", x, y, z);
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    /// <summary>Keeps the angles it was made from.</summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;

        /// <summary>
        /// The angles are stored as given, so Euler(0, -90, 0).eulerAngles.y stays -90, where Unity
        /// gives 270.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;

        public static float Pow(float f, float p) => (float)Math.Pow(f, p);
    }

    public struct Color
    {
        public float r, g, b, a;

        public static Color red => new Color { r = 1, a = 1 };
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed here, where Unity reports the real window's size.
        /// </summary>
        public const int width = 800;
        public const int height = 600;
    }

    public static class Time
    {
        /// <summary>
        /// Every frame lasts a fixed 0.02 seconds, unlike Unity, where deltaTime is the measured
        /// frame time.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float timeScale = 1f;
    }

    /// <summary>Set by host/: the mouse held or not, held keys, and keys pressed this frame.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool mouseHeld;
        public static readonly HashSet<string> held = new HashSet<string>();
        public static readonly HashSet<string> down = new HashSet<string>();

        public static bool anyKey => mouseHeld || held.Count > 0;

        public static bool GetKey(string key) => held.Contains(key);

        public static bool GetKeyDown(string key) => down.Contains(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Out.WriteLine(message);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    /// <summary>Kept in the file PlayerPrefs.txt in the working folder, one key=value a line.</summary>
    public static class PlayerPrefs
    {
        const string File = "PlayerPrefs.txt";
        static SortedDictionary<string, int> values;

        public static IReadOnlyDictionary<string, int> All => Values;

        static SortedDictionary<string, int> Values => values ??= new SortedDictionary<string, int>(
            System.IO.File.Exists(File) ? System.IO.File.ReadAllLines(File).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>(),
            StringComparer.Ordinal);

        public static int GetInt(string key) => Values.TryGetValue(key, out int v) ? v : 0;

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            // The file is written on every set, where Unity keeps changes in memory until Save or
            // quitting.
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        static void Save() => System.IO.File.WriteAllLines(File, Values.Select(p => p.Key + "=" + p.Value));
    }

    /// <summary>Loads Resources/NAME.xml beside the program as a TextAsset.</summary>
    public static class Resources
    {
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".xml");
            return System.IO.File.Exists(file) ? new TextAsset { name = path, text = System.IO.File.ReadAllText(file) } : null;
        }
    }
}
