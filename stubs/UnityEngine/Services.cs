// Stand-in for Unity's services (UnityEngine): Debug to standard error, Input set by the host, Application,
// PlayerPrefs kept in a file under Application.persistentDataPath, JsonUtility through Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public enum KeyCode { S, K }

    /// <summary>Answers the keys and mouse that the host sets before a frame (SetKey, SetMouseButton, mousePosition).</summary>
    public static class Input
    {
        static readonly Dictionary<KeyCode, int> downAt = new Dictionary<KeyCode, int>(), upAt = new Dictionary<KeyCode, int>();
        static int mouseDownAt = -1;

        static Input() => Engine.Register("Input", () => { }, () => { downAt.Clear(); upAt.Clear(); mouseDownAt = -1; });

        public static Vector3 mousePosition { get; set; }

        /// <summary>Host: the key goes down (or up) in the next frame.</summary>
        public static void SetKey(KeyCode key, bool down) => (down ? downAt : upAt)[key] = Time.frameCount + 1;
        /// <summary>Host: mouse button 0 goes down in the next frame, at the given screen point.</summary>
        public static void SetMouseDown(Vector3 position) { mousePosition = position; mouseDownAt = Time.frameCount + 1; }

        public static bool GetKeyDown(KeyCode key) => downAt.TryGetValue(key, out var f) && f == Time.frameCount;
        public static bool GetKeyUp(KeyCode key) => upAt.TryGetValue(key, out var f) && f == Time.frameCount;
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDownAt == Time.frameCount;
    }

    public static class Application
    {
        public static string version = "1.0.0";
        /// <summary>Where saves go; the host sets it (tests use a temporary folder).</summary>
        public static string persistentDataPath = Path.GetFullPath("save");
    }

    /// <summary>Kept in PlayerPrefs.json under Application.persistentDataPath: read when first needed (again when
    /// the folder changes), rewritten on each Set.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string loadedFrom;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = File.Exists(loadedFrom)
                        ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(loadedFrom))
                        : new Dictionary<string, object>();
                }
                return values;
            }
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(values));
        }

        public static void SetInt(string key, int value) => Set(key, (long)value);
        public static void SetFloat(string key, float value) => Set(key, (double)value);
        public static void SetString(string key, string value) => Set(key, value);
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v is long l ? (int)l : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out var v) && v is double d ? (float)d : defaultValue;
    }

    /// <summary>Maps public instance fields only (as Unity's JsonUtility does), through Newtonsoft.Json.</summary>
    public static class JsonUtility
    {
        class FieldsOnly : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType) =>
                objectType.GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => !f.IsDefined(typeof(NonSerializedAttribute))).Cast<MemberInfo>().ToList();
        }

        static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new FieldsOnly() };

        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, settings);
        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj, settings);
    }
}
