// Stand-in for the Unity engine (UnityEngine): Application, SystemInfo, Debug, JsonUtility. Not the engine; plain behaviour so the game's scripts run.
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class Application
    {
        private static string _persistentDataPath;

        /// <summary>A folder the host sets; by default one under the temp folder.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = _persistentDataPath ?? Path.Combine(Path.GetTempPath(), "RBR", "persistent");
                Directory.CreateDirectory(path);
                return path;
            }
            // This stub lets the host set the path, while Unity's persistentDataPath is read-only.
            set => _persistentDataPath = value;
        }

        public static event Action quitting;

        /// <summary>
        /// This stub only logs the URL, while Unity's OpenURL hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);

        /// <summary>
        /// The process keeps running after this call: here Quit only logs and raises quitting,
        /// while Unity's Quit shuts down a player build.
        /// </summary>
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            quitting?.Invoke();
        }
    }

    public static class SystemInfo
    {
        /// <summary>Stable on a machine: a hash of the machine and user names.</summary>
        public static readonly string deviceUniqueIdentifier = Convert.ToHexString(
            SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName))).ToLowerInvariant();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("ERROR: " + message);
        public static void LogException(Exception exception) => LogError(exception);
    }

    /// <summary>Over System.Text.Json with Unity's rules: serialized fields only (no properties), enums as numbers.</summary>
    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions _compact = Options(false);
        private static readonly JsonSerializerOptions _pretty = Options(true);

        private static JsonSerializerOptions Options(bool indented) => new JsonSerializerOptions
        {
            IncludeFields = true,
            WriteIndented = indented,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { UnityFields } },
        };

        private static void UnityFields(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object)
                return;
            info.Properties.Clear();
            foreach (FieldInfo f in Serialized.Fields(info.Type, true))
            {
                JsonPropertyInfo property = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
                property.Get = f.GetValue;
                property.Set = f.SetValue;
                info.Properties.Add(property);
            }
            if (info.CreateObject is null && !info.Type.IsAbstract && !info.Type.IsInterface)
                info.CreateObject = () => Activator.CreateInstance(info.Type, true);
        }

        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint) => obj is null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? _pretty : _compact);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, _compact);
    }
}
