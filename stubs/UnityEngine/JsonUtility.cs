// Stand-in for the Unity engine (JsonUtility, ISerializationCallbackReceiver): Unity's JSON rules over fields
// (public or [SerializeField], not [NonSerialized], static or readonly): primitives, enums (as numbers), strings,
// arrays and List<> of them, nested [Serializable] classes and structs, Unity's value types. Dictionaries,
// properties and engine objects are not serialized; missing fields keep their defaults.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var stream = new MemoryStream();
            using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = prettyPrint, IndentSize = 4, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                WriteObject(w, obj, 0);
            return System.Text.Encoding.UTF8.GetString(stream.ToArray());
        }

        public static T FromJson<T>(string json) => FromJson(json, typeof(T)) is T t ? t : default;

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            if (type.IsAbstract || typeof(Object).IsAssignableFrom(type))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            var obj = Activator.CreateInstance(type, true);
            FromJsonOverwrite(json, obj);
            return obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json)) return;
            JsonNode root;
            try { root = JsonNode.Parse(json, null, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message); }
            if (root is not JsonObject o) throw new ArgumentException("JSON must represent an object type.");
            ReadObject(o, objectToOverwrite);
        }

        static IEnumerable<FieldInfo> Fields(Type t)
        {
            var chain = new List<Type>();
            for (; t != null && t != typeof(object); t = t.BaseType) chain.Insert(0, t);
            return chain.SelectMany(c => c.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType));
        }

        static Type ListItem(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;

        static bool Serializable(Type t) =>
            t.IsPrimitive || t.IsEnum || t == typeof(string)
            || (t.IsArray ? t.GetArrayRank() == 1 && Serializable(t.GetElementType()) : ListItem(t) is Type item ? Serializable(item)
            : !t.IsAbstract && !typeof(Object).IsAssignableFrom(t)
              && (t.IsValueType && t.Namespace == "UnityEngine" || t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System")));

        static void WriteObject(Utf8JsonWriter w, object obj, int depth)
        {
            (obj as ISerializationCallbackReceiver)?.OnBeforeSerialize();
            w.WriteStartObject();
            foreach (var f in Fields(obj.GetType()))
            {
                w.WritePropertyName(f.Name);
                WriteValue(w, f.FieldType, f.GetValue(obj), depth + 1);
            }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, Type t, object v, int depth)
        {
            if (t == typeof(string)) w.WriteStringValue((string)v ?? "");
            else if (t == typeof(bool)) w.WriteBooleanValue((bool)v);
            else if (t == typeof(float)) w.WriteNumberValue((float)v);
            else if (t == typeof(double)) w.WriteNumberValue((double)v);
            else if (t.IsPrimitive || t.IsEnum) w.WriteNumberValue(Convert.ToDecimal(v));
            else if (t.IsArray || ListItem(t) != null)
            {
                var item = t.IsArray ? t.GetElementType() : ListItem(t);
                w.WriteStartArray();
                if (v != null) foreach (var e in (IEnumerable)v) WriteValue(w, item, e, depth);
                w.WriteEndArray();
            }
            // Unity writes a null nested object as one with default values, up to ten levels deep.
            else if (v != null || depth < 10) WriteObject(w, v ?? Activator.CreateInstance(t, true), depth);
            else { w.WriteStartObject(); w.WriteEndObject(); }
        }

        static void ReadObject(JsonObject o, object target)
        {
            foreach (var f in Fields(target.GetType()))
                if (o.TryGetPropertyValue(f.Name, out var node) && node != null)
                    f.SetValue(target, ReadValue(node, f.FieldType, f.GetValue(target)));
            (target as ISerializationCallbackReceiver)?.OnAfterDeserialize();
        }

        static object ReadValue(JsonNode n, Type t, object existing)
        {
            if (n is JsonArray a)
            {
                var item = t.IsArray ? t.GetElementType() : ListItem(t);
                if (item == null) return existing;
                var values = a.Select(e => e == null ? null : ReadValue(e, item, null)).ToList();
                if (t.IsArray)
                {
                    var arr = Array.CreateInstance(item, values.Count);
                    for (int i = 0; i < values.Count; i++) arr.SetValue(values[i], i);
                    return arr;
                }
                var list = (IList)Activator.CreateInstance(t);
                foreach (var v in values) list.Add(v);
                return list;
            }
            if (n is JsonObject o)
            {
                if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsArray || ListItem(t) != null) return existing;
                var target = existing ?? Activator.CreateInstance(t, true);
                ReadObject(o, target);
                return target;
            }
            // A plain value: numbers and booleans may also come as text.
            var text = n.GetValueKind() == JsonValueKind.String ? n.GetValue<string>() : n.ToJsonString();
            if (t == typeof(string)) return text;
            if (t == typeof(bool)) return bool.TryParse(text, out var b) ? b : existing;
            if (t == typeof(float) || t == typeof(double))
                return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var g) ? Convert.ChangeType(g, t) : existing;
            if ((t.IsPrimitive || t.IsEnum) && decimal.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var d))
                return t.IsEnum ? Enum.ToObject(t, (long)d) : Convert.ChangeType(d, t);
            return existing;
        }
    }
}
