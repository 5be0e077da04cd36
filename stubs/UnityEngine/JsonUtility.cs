// Stand-in for the Unity engine (UnityEngine.JsonUtility): fills the public (and [SerializeField]) fields of
// [Serializable] classes, nested objects and arrays; absent fields keep Unity's defaults (empty strings,
// empty arrays and lists, new nested objects).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            using (JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
            {
                if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
                return ReadObject(doc.RootElement, type);
            }
        }

        static object ReadObject(JsonElement e, Type type)
        {
            object obj = Activator.CreateInstance(type, true);
            foreach (FieldInfo f in Fields(type))
            {
                if (e.ValueKind == JsonValueKind.Object && e.TryGetProperty(f.Name, out JsonElement v) && v.ValueKind != JsonValueKind.Null)
                    f.SetValue(obj, Read(v, f.FieldType));
                else if (f.GetValue(obj) == null)
                    f.SetValue(obj, Default(f.FieldType));
            }
            return obj;
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
                        yield return f;
        }

        static bool IsSerializableClass(Type t) =>
            t.IsClass && t != typeof(string) && t.IsDefined(typeof(SerializableAttribute), false) && !t.IsArray && !typeof(Delegate).IsAssignableFrom(t);

        static object Default(Type t)
        {
            if (t == typeof(string)) return string.Empty;
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
            if (IsSerializableClass(t) && !typeof(Object).IsAssignableFrom(t)) return Activator.CreateInstance(t, true);
            return null;
        }

        static object Read(JsonElement v, Type t)
        {
            if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (t == typeof(bool)) return v.ValueKind == JsonValueKind.True || (v.ValueKind == JsonValueKind.Number && v.GetDouble() != 0);
            if (t.IsEnum)
                return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString(), true) : Enum.ToObject(t, v.GetInt64());
            if (t.IsPrimitive || t == typeof(decimal))
            {
                double d = v.ValueKind == JsonValueKind.String ? double.Parse(v.GetString(), CultureInfo.InvariantCulture) : v.GetDouble();
                if (t == typeof(float)) return (float)d;
                if (t == typeof(double)) return d;
                return Convert.ChangeType(Math.Truncate(d), t, CultureInfo.InvariantCulture);
            }
            if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var items = new List<object>();
                if (v.ValueKind == JsonValueKind.Array)
                    foreach (JsonElement item in v.EnumerateArray()) items.Add(item.ValueKind == JsonValueKind.Null ? Default(et) : Read(item, et));
                if (t.IsArray)
                {
                    Array arr = Array.CreateInstance(et, items.Count);
                    for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i);
                    return arr;
                }
                var list = (IList)Activator.CreateInstance(t);
                foreach (object o in items) list.Add(o);
                return list;
            }
            if (t == typeof(Vector2)) return new Vector2(Num(v, "x"), Num(v, "y"));
            if (t == typeof(Vector3)) return new Vector3(Num(v, "x"), Num(v, "y"), Num(v, "z"));
            if (t == typeof(Color)) return new Color(Num(v, "r"), Num(v, "g"), Num(v, "b"), Num(v, "a"));
            return ReadObject(v, t);
        }

        static float Num(JsonElement v, string name) =>
            v.TryGetProperty(name, out JsonElement n) && n.ValueKind == JsonValueKind.Number ? (float)n.GetDouble() : 0f;

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            var dict = new Dictionary<string, object>();
            foreach (FieldInfo f in Fields(obj.GetType())) dict[f.Name] = f.GetValue(obj);
            // Only the top-level fields are chosen by Unity's field rules here. Nested values go
            // through System.Text.Json, so their private [SerializeField] fields are left out and
            // their public properties are written, unlike Unity, which writes only serializable
            // fields at every depth.
            return JsonSerializer.Serialize(dict, new JsonSerializerOptions { WriteIndented = prettyPrint, IncludeFields = true });
        }
    }
}
