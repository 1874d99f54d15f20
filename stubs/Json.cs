// Stand-in for Unity's JsonUtility: public fields, as Unity writes them, through System.Text.Json.
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);

        /// <summary>Fills the public fields of a new object, made without calling a constructor.</summary>
        public static T FromJson<T>(string json)
        {
            object obj = RuntimeHelpers.GetUninitializedObject(typeof(T));
            using JsonDocument doc = JsonDocument.Parse(json);
            foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
                if (doc.RootElement.TryGetProperty(f.Name, out JsonElement value))
                    f.SetValue(obj, value.Deserialize(f.FieldType, options));
            return (T)obj;
        }
    }
}
