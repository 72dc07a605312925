// Stand-in for the LitJson fork's JsonMapper: object <-> JSON through Newtonsoft.Json, with the fork's member rules
// (public fields, public get/set properties, [JsonInclude] non-public ones, no [JsonIgnore] ones, private parameterless constructors).
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace LitJson
{
    public static class JsonMapper
    {
        private static readonly JsonSerializerSettings m_Settings = new JsonSerializerSettings
        {
            ContractResolver = new MemberRulesResolver(),
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            Converters = { new EngineObjectConverter() }
        };

        public static string ToJson(object obj)
        {
            return JsonConvert.SerializeObject(obj, m_Settings);
        }

        public static object ToObject(string json, Type type)
        {
            return JsonConvert.DeserializeObject(json, type, m_Settings);
        }

        private class MemberRulesResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                List<MemberInfo> members = new List<MemberInfo>();
                HashSet<string> names = new HashSet<string>();
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (Type type = objectType; type != null && type != typeof(object); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(flags))
                    {
                        if ((field.IsPublic || field.IsDefined(typeof(JsonIncludeAttribute), true)) && Keep(field) && names.Add(field.Name))
                        {
                            members.Add(field);
                        }
                    }
                    foreach (PropertyInfo property in type.GetProperties(flags))
                    {
                        if (property.GetIndexParameters().Length > 0 || !Keep(property))
                        {
                            continue;
                        }
                        bool accessible = property.GetGetMethod() != null && property.GetSetMethod() != null;
                        bool included = property.CanRead && property.CanWrite && property.IsDefined(typeof(JsonIncludeAttribute), true);
                        if ((accessible || included) && names.Add(property.Name))
                        {
                            members.Add(property);
                        }
                    }
                }
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = true;
                property.Writable = true;
                return property;
            }

            private static bool Keep(MemberInfo member)
            {
                return !member.IsDefined(typeof(JsonIgnoreAttribute), true);
            }
        }

        // Engine objects (GameObject, Sprite...) are scene or asset references, not data: they are written as null.
        private class EngineObjectConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType)
            {
                return typeof(UnityEngine.Object).IsAssignableFrom(objectType);
            }

            public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, JsonSerializer serializer)
            {
                writer.WriteNull();
            }

            public override object ReadJson(Newtonsoft.Json.JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                reader.Skip();
                return null;
            }
        }
    }
}
