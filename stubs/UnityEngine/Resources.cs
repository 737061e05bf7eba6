// Stand-in for the Unity engine (not Unity itself): resources, text assets and player
// preferences. Text files come from the Resources folder beside the program; prefabs come from
// the host; art is missing, so sprite folders hold nothing.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        // The game's resources are copied beside the program.
        static readonly string root = Path.Combine(System.AppContext.BaseDirectory, "Resources");

        public static Object Load(string path)
        {
            if (path.StartsWith("Prefabs/"))
                return Engine.Prefabs.TryGetValue(path.Substring(8), out GameObject prefab) ? prefab : null;
            string dir = Path.Combine(root, Path.GetDirectoryName(path) ?? "");
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            return file == null ? null : new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
        }

        // Only sprites are asked for, and no picture files exist: each folder gives nothing.
        public static T[] LoadAll<T>(string path) where T : Object => new T[0];
        public static Object[] LoadAll(string path, System.Type systemTypeInstance) => new Object[0];
    }

    /// <summary>Kept in a plain text file (one key=value a line) that the host names.</summary>
    public static class PlayerPrefs
    {
        static readonly SortedDictionary<string, int> values = new SortedDictionary<string, int>(System.StringComparer.Ordinal);
        static string file;

        /// <summary>For the host: reads the file, or starts empty when there is none (or no name).</summary>
        public static void Open(string path)
        {
            file = path;
            values.Clear();
            if (path != null && File.Exists(path))
                foreach (string line in File.ReadAllLines(path))
                {
                    int eq = line.LastIndexOf('=');
                    if (eq > 0 && int.TryParse(line.Substring(eq + 1), out int v)) values[line.Substring(0, eq)] = v;
                }
        }

        /// <summary>For the host: every key and its value.</summary>
        public static IEnumerable<KeyValuePair<string, int>> All => values;

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteKey(string key) => values.Remove(key);

        public static void Save()
        {
            if (file != null) File.WriteAllLines(file, values.Select(kv => kv.Key + "=" + kv.Value));
        }
    }
}
