// Stand-in for Unity's UnityEngine.PlayerPrefs and JsonUtility (stubs/: no Unity here). PlayerPrefs keeps its
// values in a JSON file (PlayerPrefs.FilePath), written on each change.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static string s_Path;
        static Store s_Store;

        public static string FilePath
        {
            get => s_Path ??= Environment.GetEnvironmentVariable("VIDEOHOP_PREFS") is string p && p.Length > 0 ? p
                : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".videohop", "playerprefs.json");
            set { s_Path = value; s_Store = null; }
        }

        static Store Values
        {
            get
            {
                if (s_Store != null) return s_Store;
                try { s_Store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : null; }
                catch (Exception) { s_Store = null; }
                return s_Store ??= new Store();
            }
        }

        internal static void Reload() => s_Store = null;
        static void Remove(string key) { Values.ints.Remove(key); Values.strings.Remove(key); }
        /// <summary>
        /// Each set writes the whole file at once through Save, while Unity keeps changes in memory
        /// until Save is called or the application quits.
        /// </summary>
        public static void SetInt(string key, int value) { Remove(key); Values.ints[key] = value; Save(); }
        public static void SetString(string key, string value) { Remove(key); Values.strings[key] = value ?? ""; Save(); }
        public static int GetInt(string key, int defaultValue = 0) => Values.ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.strings.TryGetValue(key, out var v) ? v : defaultValue;

        public static void Save()
        {
            var dir = Path.GetDirectoryName(Path.GetFullPath(FilePath));
            Directory.CreateDirectory(dir);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values, new JsonSerializerOptions { WriteIndented = true }));
        }
    }

    public static class JsonUtility
    {
        // Like Unity's serializer: public fields only, no properties.
        static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { FieldsOnly } },
        };

        /// <summary>
        /// Private fields marked SerializeField are not kept here, because System.Text.Json
        /// includes public fields only, unlike Unity's JsonUtility, which serializes them too.
        /// </summary>
        static void FieldsOnly(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object) return;
            for (int i = info.Properties.Count - 1; i >= 0; i--)
                if (!(info.Properties[i].AttributeProvider is FieldInfo)) info.Properties.RemoveAt(i);
        }

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default;
            try { return JsonSerializer.Deserialize<T>(json, s_Options); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
        }
    }
}
