// Stand-in for JsonFx.Json (JsonReader, JsonWriter): hands the work on to Newtonsoft.Json. Untyped reads give
// Dictionary<string, object> for objects, object[] for arrays and plain values (long/double/string/bool) like JsonFx.
// Typed reads fill properties through their setters, public or not (the manifest's BundleInfo has protected ones).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using System.Reflection;

namespace JsonFx.Json
{
    public class JsonDeserializationException : Exception
    {
        public JsonDeserializationException(string message, Exception inner) : base(message, inner) { }
    }

    public class JsonReader
    {
        readonly string m_Input;
        public JsonReader(string input) { m_Input = input; }
        public object Deserialize() => Deserialize(m_Input);
        public T Deserialize<TT, T>() => Deserialize<T>(m_Input);
        public object Deserialize(Type type) => Deserialize(m_Input, type);

        public static object Deserialize(string value)
        {
            if (string.IsNullOrWhiteSpace(value)) return null;
            try { return Plain(JToken.Parse(value)); }
            catch (JsonException e) { throw new JsonDeserializationException(e.Message, e); }
        }
        public static T Deserialize<T>(string value)
        {
            if (string.IsNullOrWhiteSpace(value)) return default;
            try { return JsonConvert.DeserializeObject<T>(value, s_Settings); }
            catch (JsonException e) { throw new JsonDeserializationException(e.Message, e); }
        }
        public static object Deserialize(string value, Type type)
        {
            if (string.IsNullOrWhiteSpace(value)) return null;
            try { return JsonConvert.DeserializeObject(value, type, s_Settings); }
            catch (JsonException e) { throw new JsonDeserializationException(e.Message, e); }
        }

        static readonly JsonSerializerSettings s_Settings = new JsonSerializerSettings { ContractResolver = new AnySetterResolver() };

        class AnySetterResolver : DefaultContractResolver
        {
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                if (!p.Writable && member is PropertyInfo pi && pi.GetSetMethod(true) != null) p.Writable = true;
                return p;
            }
        }

        static object Plain(JToken t)
        {
            switch (t.Type)
            {
                case JTokenType.Object: return ((JObject)t).Properties().ToDictionary(p => p.Name, p => Plain(p.Value));
                case JTokenType.Array: return ((JArray)t).Select(Plain).ToArray();
                case JTokenType.Integer: { var v = (long)t; return v >= int.MinValue && v <= int.MaxValue ? (object)(int)v : v; }
                case JTokenType.Float: return (double)t;
                case JTokenType.Boolean: return (bool)t;
                case JTokenType.Null: case JTokenType.Undefined: return null;
                default: return (string)t;
            }
        }
    }

    public class JsonWriter
    {
        public static string Serialize(object value) => JsonConvert.SerializeObject(value);
    }
}
