// Stand-in for the Unity engine's PlayerPrefs: whole-number settings, kept in memory and written on
// Save to a file in the app's data folder, from which the next run reads them.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, int> Values;

        private static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        private static Dictionary<string, int> Stored => Values ??= System.IO.File.Exists(File)
            ? System.IO.File.ReadAllLines(File).Select(Line => Line.Split('\t')).ToDictionary(Pair => Pair[0], Pair => int.Parse(Pair[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue) => Stored.TryGetValue(key, out var Value) ? Value : defaultValue;

        public static void SetInt(string key, int value) => Stored[key] = value;

        public static void Save() => System.IO.File.WriteAllLines(File, Stored.Select(Pair => Pair.Key + "\t" + Pair.Value));
    }
}
