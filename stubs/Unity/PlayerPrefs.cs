// Stand-in for Unity's PlayerPrefs: whole numbers by key, kept in a text file, one key=value a line.
// The file is named by the environment variable PLAYERPREFS (default playerprefs.txt in the working
// directory); it is read at first use and written back by Save.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, int> prefs;

        static string Path => Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt";

        static Dictionary<string, int> Prefs
        {
            get
            {
                if (prefs == null)
                {
                    prefs = new Dictionary<string, int>();
                    if (File.Exists(Path))
                    {
                        foreach (string line in File.ReadAllLines(Path).Where(l => l.Contains('=')))
                        {
                            string[] pair = line.Split('=', 2);
                            prefs[pair[0]] = int.Parse(pair[1]);
                        }
                    }
                }
                return prefs;
            }
        }

        public static int GetInt(string key) => Prefs.TryGetValue(key, out int value) ? value : 0;
        public static void SetInt(string key, int value) => Prefs[key] = value;
        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static void Save() => File.WriteAllLines(Path, Prefs.Select(p => p.Key + "=" + p.Value));
    }
}
