// Stand-in for the Unity engine (not the engine itself): the application's settings.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public enum SystemLanguage
    {
        Unknown,
        English,
        German,
        Spanish,
        French,
        Portuguese,
        Italian,
        Russian
    }

    public static class Application
    {
        private static string dataPath;

        internal static bool quitRequested;

        /// <summary>The user's data folder for the product, created when missing.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = dataPath ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), productName);
                Directory.CreateDirectory(path);
                return path;
            }
            set { dataPath = value; }
        }

        public static string productName => typeof(Application).Assembly.GetCustomAttribute<AssemblyProductAttribute>().Product;

        public static string version => typeof(Application).Assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion;

        /// <summary>From the current UI culture, so LANG chooses it.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                SystemLanguage language;
                return Enum.TryParse(CultureInfo.CurrentUICulture.EnglishName.Split(' ')[0], out language) ? language : SystemLanguage.Unknown;
            }
        }

        public static void Quit()
        {
            quitRequested = true;
        }
    }
}
