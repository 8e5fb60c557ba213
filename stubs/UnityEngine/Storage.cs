// Stand-in for UnityEngine's Resources, TextAsset and PlayerPrefs: text assets read from <DataPath>/Resources, and
// preferences kept in PlayerPrefs.json under Application.persistentDataPath (written on every change).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        internal TextAsset(byte[] bytes) { this.bytes = bytes; }
        public byte[] bytes { get; }
        public string text { get { return Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); } }
    }

    public static class Resources
    {
        /// <summary>
        /// Only .txt, .json and .bytes files are found, and only as TextAsset; Unity also imports
        /// other extensions such as .xml or .csv as text assets and loads many other asset types.
        /// </summary>
        static readonly string[] s_Extensions = { ".txt", ".json", ".bytes" };

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return null;
            foreach (var ext in s_Extensions)
            {
                var file = Path.Combine(EngineLoop.DataPath, "Resources", path + ext);
                if (File.Exists(file)) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
            }
            return null;
        }
    }

    public static class PlayerPrefs
    {
        internal static Dictionary<string, object> s_Prefs;

        static string FilePath { get { return Path.Combine(EngineLoop.PersistentDataPath, "PlayerPrefs.json"); } }
        static Dictionary<string, object> Prefs
        {
            get
            {
                if (s_Prefs != null) return s_Prefs;
                s_Prefs = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (var p in JObject.Parse(File.ReadAllText(FilePath)).Properties())
                        s_Prefs[p.Name] = p.Value.Type == JTokenType.Integer ? (int)p.Value
                            : p.Value.Type == JTokenType.Float ? (float)p.Value : (object)(string)p.Value;
                return s_Prefs;
            }
        }

        static T Get<T>(string key, T defaultValue) { return Prefs.TryGetValue(key, out var v) && v is T t ? t : defaultValue; }
        static void Set(string key, object value)
        {
            Prefs[key] = value;
            // Every change is written to disk at once here, whereas Unity's PlayerPrefs keeps
            // changes in memory until Save or application quit.
            Save();
        }

        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
        public static void DeleteKey(string key)
        {
            if (Prefs.Remove(key)) Save();
        }
        public static void DeleteAll()
        {
            Prefs.Clear();
            Save();
        }
        public static void Save()
        {
            Directory.CreateDirectory(EngineLoop.PersistentDataPath);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Prefs, Formatting.Indented));
        }
    }
}
