// Replacement for the SmartLocalization plug-in (written here from the game's calls): the texts of a
// language come from Localization/<code>.txt beside the program, one "key=value" a line, "\n" for a line break.
using System;
using System.Collections.Generic;
using System.IO;

namespace SmartLocalization
{
    public class LanguageManager
    {
        private static LanguageManager instance;
        private readonly Dictionary<string, string> texts = new Dictionary<string, string>();

        public static LanguageManager Instance => instance ?? (instance = new LanguageManager());

        public void ChangeLanguage(string languageCode)
        {
            texts.Clear();
            foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Localization", languageCode + ".txt")))
            {
                int separator = line.IndexOf('=');
                if (separator > 0)
                {
                    texts[line.Substring(0, separator)] = line.Substring(separator + 1).Replace("\\n", "\n");
                }
            }
        }

        /// <summary>The current language's text for the key, or null.</summary>
        public string GetTextValue(string key)
        {
            string text;
            return texts.TryGetValue(key, out text) ? text : null;
        }
    }
}
