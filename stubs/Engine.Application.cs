// Stand-in for the Unity engine (UnityEngine): Application, PlayerPrefs and Debug. Plain, for running the game without Unity.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor }

    // Unity's language names (Hugarian is Unity's own spelling; Hungarian is the same value).
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian,
        Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
        Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified,
        ChineseTraditional, Unknown, Hungarian = Hugarian
    }

    public static class Application
    {
        public static string lastOpenedURL;
        static string dataPath;

        /// <summary>
        /// Fixed at Android here, with isEditor false and isMobilePlatform true to match, whereas
        /// Unity reports the platform the game actually runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isEditor => false;
        public static bool isMobilePlatform => true;
        /// <summary>
        /// Only stored in this stub: nothing here paces frames by it, while in Unity setting it
        /// changes the rate the player renders at.
        /// </summary>
        public static int targetFrameRate { get; set; } = -1;

        // The host points this at its data folder; by default the current directory.
        public static string persistentDataPath
        {
            get => dataPath ?? Directory.GetCurrentDirectory();
            set => dataPath = value;
        }

        // The device language, from the current culture's English language name ("French (France)" -> French).
        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo culture = CultureInfo.CurrentCulture;
                if (culture.Name == "")
                    return SystemLanguage.Unknown;
                string name = culture.EnglishName.Split(' ', '(')[0];
                if (name == "Serbian" || name == "Croatian" || name == "Bosnian")
                    return SystemLanguage.SerboCroatian;
                return Enum.TryParse(name, out SystemLanguage language) ? language : SystemLanguage.Unknown;
            }
        }

        /// <summary>
        /// Unity hands the URL to the system to open. This stub opens nothing; it only keeps the
        /// URL in lastOpenedURL and prints it.
        /// </summary>
        public static void OpenURL(string url)
        {
            lastOpenedURL = url;
            Console.WriteLine("open URL: " + url);
        }
    }

    // Kept in prefs.txt in Application.persistentDataPath, one "type key value" line per pref (tab separated,
    // escaped), read the first time a pref is used after the path changes, written on each Set.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, KeyValuePair<char, string>> prefs = new Dictionary<string, KeyValuePair<char, string>>();
        static string loadedPath;

        static string FilePath => Path.Combine(Application.persistentDataPath, "prefs.txt");

        static void Load()
        {
            string path = Application.persistentDataPath;
            if (path == loadedPath)
                return;
            loadedPath = path;
            prefs.Clear();
            if (!File.Exists(FilePath))
                return;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                string[] parts = line.Split('\t');
                if (parts.Length == 3 && parts[0].Length == 1)
                    prefs[Unescape(parts[1])] = new KeyValuePair<char, string>(parts[0][0], Unescape(parts[2]));
            }
        }

        static void Write()
        {
            var text = new StringBuilder();
            foreach (var pref in prefs)
                text.Append(pref.Value.Key).Append('\t').Append(Escape(pref.Key)).Append('\t').Append(Escape(pref.Value.Value)).Append('\n');
            Directory.CreateDirectory(loadedPath);
            File.WriteAllText(FilePath, text.ToString());
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

        static string Unescape(string s)
        {
            var result = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length)
                {
                    result.Append(s[i]);
                    continue;
                }
                char c = s[++i];
                result.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return result.ToString();
        }

        static void Set(string key, char type, string value)
        {
            Load();
            prefs[key] = new KeyValuePair<char, string>(type, value);
            Write();
        }

        // The stored text of a pref of that type, or null.
        static string Get(string key, char type)
        {
            Load();
            return prefs.TryGetValue(key, out var pref) && pref.Key == type ? pref.Value : null;
        }

        public static bool HasKey(string key)
        {
            Load();
            return prefs.ContainsKey(key);
        }

        public static void SetInt(string key, int value) => Set(key, 'i', value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, 's', value ?? "");

        public static int GetInt(string key, int defaultValue = 0)
        {
            string s = Get(key, 'i');
            return s == null ? defaultValue : int.Parse(s, CultureInfo.InvariantCulture);
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            string s = Get(key, 'f');
            return s == null ? defaultValue : float.Parse(s, CultureInfo.InvariantCulture);
        }

        public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}
