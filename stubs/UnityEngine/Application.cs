// Stand-in for Unity's engine (UnityEngine, UnityEngine.SceneManagement): written from what src/ calls; not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public enum RuntimePlatform { WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

    public static class Application
    {
        public static RuntimePlatform platform { get { return EngineHost.Platform; } }
        public static void Quit() { EngineHost.Quit(); }
    }

    public static class Handheld
    {
        /// <summary>
        /// Does nothing in this stub, unlike Unity, which vibrates the device.
        /// </summary>
        public static void Vibrate() { }
    }

    public static class Debug
    {
        public static void Log(object message) { EngineHost.Log(message == null ? "Null" : message.ToString()); }
    }

    public static class Resources
    {
        public static Object Load(string path) { return EngineHost.resources.TryGetValue(path, out Object o) ? o : null; }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory here, unlike Unity, which keeps them across runs.
        /// </summary>
        internal static readonly Dictionary<string, string> strings = new Dictionary<string, string>();

        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return strings.TryGetValue(key, out string v) ? v : defaultValue; }
        public static void SetString(string key, string value) { strings[key] = value; }
    }

    // Public fields only, base class fields first; enums as numbers.
    public static class JsonUtility
    {
        /// <summary>
        /// Only public fields are read and written here, unlike Unity, which also serializes
        /// private fields marked SerializeField.
        /// </summary>
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { FieldsBaseFirst } },
        };

        static void FieldsBaseFirst(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object) return;
            var fields = info.Properties.Where(p => p.AttributeProvider is FieldInfo)
                .OrderBy(p => Depth(((FieldInfo)p.AttributeProvider).DeclaringType)).ToList();
            info.Properties.Clear();
            foreach (var p in fields) info.Properties.Add(p);
        }

        static int Depth(Type t)
        {
            int d = 0;
            for (; t != null; t = t.BaseType) d++;
            return d;
        }

        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), options); }

        public static T FromJson<T>(string json)
        {
            return string.IsNullOrEmpty(json) ? Activator.CreateInstance<T>() : JsonSerializer.Deserialize<T>(json, options);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Loaded at the end of the current frame.
        public static void LoadScene(string sceneName) { EngineHost.pendingScene = sceneName; }
    }
}
