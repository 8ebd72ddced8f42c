// Stand-in for the Smart Localization package's LanguageManager: the texts of the current
// language, read from the language file in the game's resources (Resources/Language.en, one
// "key=text" a line).
using System.Collections.Generic;
using UnityEngine;

namespace SmartLocalization
{
    public class LanguageManager
    {
        static LanguageManager instance;
        readonly Dictionary<string, string> texts = new Dictionary<string, string>();

        public static LanguageManager Instance => instance ??= new LanguageManager("en");

        LanguageManager(string language)
        {
            foreach (var line in Resources.Load<TextAsset>("Language." + language).text.Split('\n'))
            {
                var pair = line.TrimEnd('\r').Split('=', 2);
                if (pair.Length == 2) texts[pair[0]] = pair[1];
            }
        }

        public string GetTextValue(string key) => texts.TryGetValue(key, out var text) ? text : key;
    }
}
