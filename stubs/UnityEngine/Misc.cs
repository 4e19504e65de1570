// Stand-in for the Unity engine: only what this game's scripts call (device, preferences, resources, logging).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Handheld
    {
        /// <summary>
        /// Only prints "Vibrate", where Unity vibrates the device.
        /// </summary>
        public static void Vibrate() => Engine.Print("Vibrate");
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian,
        Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
        Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown
    }

    public static class Application
    {
        /// <summary>
        /// Settable here and English unless changed, while in Unity it is read-only and reported by
        /// the device.
        /// </summary>
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static bool isEditor => false;

        public static void OpenURL(string url) => Engine.Print("Open URL: " + url);
    }

    // In memory only; survives Engine.Reset().
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void SetFloat(string key, float value) => prefs[key] = value;
        public static void SetString(string key, string value) => prefs[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => prefs.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static void DeleteKey(string key) => prefs.Remove(key);
        public static void DeleteAll() => prefs.Clear();
        /// <summary>
        /// Does nothing, since the values live only in memory, while Unity writes the preferences
        /// to disk.
        /// </summary>
        public static void Save() { }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Texture2D> loaded = new Dictionary<string, Texture2D>();

        // The art is not shipped: a blank texture named after the path, the same one for each path.
        public static Object Load(string path) =>
            loaded.TryGetValue(path, out var t) ? t : loaded[path] = new Texture2D(64, 64) { name = path };

        // Scene objects and components of that type, inactive ones included.
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            var found = new List<Object>();
            foreach (var o in Engine.objects)
            {
                if (type.IsInstanceOfType(o))
                {
                    found.Add(o);
                }
                found.AddRange(o.components.FindAll(type.IsInstanceOfType));
            }
            return found.ToArray();
        }
    }

    public static class Debug
    {
        public static bool isDebugBuild => false;

        public static void Log(object message) => Engine.Print("Log: " + message);
        public static void LogWarning(object message) => Engine.Print("Log: " + message);
        public static void LogError(object message) => Engine.Print("Log: " + message);
    }

    public class WWW
    {
        public static string EscapeURL(string s) => Uri.EscapeDataString(s).Replace("%20", "+");
    }
}
