// Part of the plain stand-in for the Unity engine: JSON of the fields Unity serialises, handed on to System.Text.Json.
using System;
using System.Collections;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class JsonUtility
    {
        /// <summary>
        /// A list passed directly becomes a JSON array here; Unity's JsonUtility gives "{}" for it.
        /// </summary>
        public static string ToJson(object obj) => Write(obj).ToJsonString();

        public static T FromJson<T>(string json) => (T)Read(typeof(T), JsonNode.Parse(json));

        static JsonNode Write(object value)
        {
            switch (value)
            {
                case null: return null;
                case string s: return JsonValue.Create(s);
                case bool b: return JsonValue.Create(b);
                case Enum e: return JsonValue.Create(Convert.ToInt32(e));
                case float f: return JsonValue.Create(f);
                case int i: return JsonValue.Create(i);
                case IList list:
                    var array = new JsonArray();
                    foreach (var item in list) array.Add(Write(item));
                    return array;
            }
            var node = new JsonObject();
            foreach (var field in Serialization.Fields(value.GetType()))
                node[field.Name] = Write(field.GetValue(value));
            return node;
        }

        static object Read(Type type, JsonNode node)
        {
            if (node == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type == typeof(string)) return node.GetValue<string>();
            if (type == typeof(bool)) return node.GetValue<bool>();
            if (type.IsEnum) return Enum.ToObject(type, node.GetValue<int>());
            if (type.IsPrimitive) return Convert.ChangeType(node.GetValue<double>(), type);
            if (typeof(IList).IsAssignableFrom(type))
            {
                var items = (IList)Activator.CreateInstance(type);
                foreach (var item in node.AsArray()) items.Add(Read(type.GetGenericArguments()[0], item));
                return items;
            }
            object obj = Activator.CreateInstance(type, true);
            var fields = node.AsObject();
            foreach (var field in Serialization.Fields(type))
                if (fields.TryGetPropertyValue(field.Name, out var child))
                    field.SetValue(obj, Read(field.FieldType, child));
            return obj;
        }
    }
}
