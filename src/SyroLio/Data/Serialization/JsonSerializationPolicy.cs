/*
 * Saves and loads configs as JSON through Unity's JsonUtility, writing compact, unindented text.
 */
using UnityEngine;

namespace SyroLio.Data.Serialization
{
    public sealed class JsonSerializationPolicy : ISerializationPolicy
    {
        public string Serialize<T>(T value)
        {
            return JsonUtility.ToJson(value);
        }

        public T Deserialize<T>(string text)
        {
            return JsonUtility.FromJson<T>(text);
        }
    }
}
