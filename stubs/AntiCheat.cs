// Stand-in for the Anti-Cheat Toolkit (namespace CodeStage.AntiCheat.ObscuredTypes): the obscured
// values hold plain values, and ObscuredPrefs keeps its keys in a file under
// Application.persistentDataPath, so they survive a restart.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredInt
    {
        int value;
        public static implicit operator ObscuredInt(int value) => new ObscuredInt { value = value };
        public static implicit operator int(ObscuredInt obscured) => obscured.value;
        public override string ToString() => value.ToString();
    }

    public struct ObscuredFloat
    {
        float value;
        public static implicit operator ObscuredFloat(float value) => new ObscuredFloat { value = value };
        public static implicit operator float(ObscuredFloat obscured) => obscured.value;
        public override string ToString() => value.ToString();
    }

    public struct ObscuredBool
    {
        bool value;
        public static implicit operator ObscuredBool(bool value) => new ObscuredBool { value = value };
        public static implicit operator bool(ObscuredBool obscured) => obscured.value;
        public override string ToString() => value.ToString();
    }

    public static class ObscuredPrefs
    {
        /// <summary>
        /// Keeps every key in one plain text file of key=value lines, read whole on each get and
        /// rewritten on each set. The toolkit's ObscuredPrefs instead encrypts its values into
        /// PlayerPrefs.
        /// </summary>
        static string FilePath => Path.Combine(Application.persistentDataPath, "prefs.txt");

        static Dictionary<string, string> Read() => File.Exists(FilePath)
            ? File.ReadAllLines(FilePath).Select(line => line.Split('=', 2)).ToDictionary(kv => kv[0], kv => kv[1])
            : new Dictionary<string, string>();

        static void Write(string key, string value)
        {
            var prefs = Read();
            prefs[key] = value;
            File.WriteAllLines(FilePath, prefs.Select(kv => kv.Key + "=" + kv.Value));
        }

        public static int GetInt(string key, int defaultValue = 0) => Read().TryGetValue(key, out var v) ? int.Parse(v) : defaultValue;
        public static void SetInt(string key, int value) => Write(key, value.ToString());
        public static bool GetBool(string key, bool defaultValue = false) => Read().TryGetValue(key, out var v) ? bool.Parse(v) : defaultValue;
        public static void SetBool(string key, bool value) => Write(key, value.ToString());
    }
}
