// Stand-in for Unity's JsonUtility and ISerializationCallbackReceiver (engine stand-in; not Unity's source).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    /// <summary>Lets a serialized type prepare before writing and finish after reading.</summary>
    public interface ISerializationCallbackReceiver
    {
        /// <summary>Called before the object's fields are written.</summary>
        void OnBeforeSerialize();

        /// <summary>Called after the object's fields are read.</summary>
        void OnAfterDeserialize();
    }

    /// <summary>JSON of serialized fields: public ones and [SerializeField] ones, never properties nor dictionaries.</summary>
    public static class JsonUtility
    {
        /// <summary>Compact JSON of the object's serialized fields.</summary>
        public static string ToJson(object obj) => Write(obj, obj.GetType()).ToJsonString();

        /// <summary>A new T with the fields that the JSON names; throws on malformed text.</summary>
        public static T FromJson<T>(string json) =>
            (T)ReadObject(JsonNode.Parse(json) as JsonObject ?? throw new ArgumentException("JSON must represent an object type."), typeof(T));

        private static JsonNode Write(object value, Type type)
        {
            switch (value)
            {
                case string s:
                    return JsonValue.Create(s);
                case bool b:
                    return JsonValue.Create(b);
                case float f:
                    return JsonValue.Create(f);
                case double d:
                    return JsonValue.Create(d);
            }
            if (type == typeof(string))
            {
                return JsonValue.Create("");
            }
            if (type.IsPrimitive || type.IsEnum)
            {
                return JsonValue.Create(Convert.ToInt64(value));
            }
            if (typeof(IList).IsAssignableFrom(type))
            {
                var array = new JsonArray();
                foreach (object item in (IList)value ?? Array.Empty<object>())
                {
                    array.Add(Write(item, ElementType(type)));
                }
                return array;
            }
            // Unlike Unity, which stops nesting serialized classes at a depth limit of ten,
            // nothing here limits depth: a null field of class type is written as a fresh
            // instance, and that instance's own fields are written in turn.
            value ??= Activator.CreateInstance(type, true);
            (value as ISerializationCallbackReceiver)?.OnBeforeSerialize();
            var obj = new JsonObject();
            foreach (FieldInfo field in Fields(type))
            {
                obj[field.Name] = Write(field.GetValue(value), field.FieldType);
            }
            return obj;
        }

        private static object Read(JsonNode node, Type type)
        {
            if (type == typeof(string))
            {
                return node.GetValue<string>();
            }
            if (type == typeof(bool))
            {
                return node.GetValue<bool>();
            }
            if (type.IsEnum)
            {
                return Enum.ToObject(type, (long)node.GetValue<double>());
            }
            if (type.IsPrimitive)
            {
                return Convert.ChangeType(node.GetValue<double>(), type, CultureInfo.InvariantCulture);
            }
            if (typeof(IList).IsAssignableFrom(type))
            {
                JsonArray array = node.AsArray();
                IList list = type.IsArray
                    ? Array.CreateInstance(type.GetElementType(), array.Count)
                    : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < array.Count; i++)
                {
                    object item = Read(array[i], ElementType(type));
                    if (type.IsArray)
                    {
                        list[i] = item;
                    }
                    else
                    {
                        list.Add(item);
                    }
                }
                return list;
            }
            return ReadObject(node.AsObject(), type);
        }

        private static object ReadObject(JsonObject obj, Type type)
        {
            // The parameterless constructor runs, so absent fields keep their initial values.
            object target = Activator.CreateInstance(type, true);
            foreach (FieldInfo field in Fields(type))
            {
                if (obj.TryGetPropertyValue(field.Name, out JsonNode node) && node != null)
                {
                    field.SetValue(target, Read(node, field.FieldType));
                }
            }
            (target as ISerializationCallbackReceiver)?.OnAfterDeserialize();
            return target;
        }

        private static Type ElementType(Type listType) =>
            listType.IsArray ? listType.GetElementType() : listType.GetGenericArguments()[0];

        private static List<FieldInfo> Fields(Type type)
        {
            var fields = type.BaseType == null || type.BaseType == typeof(object) || type.IsValueType
                ? new List<FieldInfo>()
                : Fields(type.BaseType);
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                Type t = f.FieldType;
                bool kept = (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                    && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly;
                bool plain = t != typeof(object) && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t)
                    && (!t.IsGenericType || t.GetGenericTypeDefinition() == typeof(List<>));
                if (kept && plain)
                {
                    fields.Add(f);
                }
            }
            return fields;
        }
    }
}
