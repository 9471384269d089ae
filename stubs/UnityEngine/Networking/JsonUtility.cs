// Stand-in for UnityEngine.JsonUtility: hands on to Newtonsoft.Json with the engine's rules: public
// fields only (not [NonSerialized] or readonly ones), no properties, dates left as text, and a null
// string is written as "".
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new FieldResolver(), DateParseHandling = DateParseHandling.None };

        public static string ToJson(object obj)
        {
            return JsonConvert.SerializeObject(obj, settings);
        }

        public static T FromJson<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json, settings);
        }

        class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                // Unlike the engine, private fields marked [SerializeField] are skipped, and a
                // public field is kept whatever its type, with no need for [Serializable].
                return objectType.GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => !f.IsNotSerialized && !f.IsInitOnly).Cast<MemberInfo>().ToList();
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                if (property.PropertyType == typeof(string))
                    property.ValueProvider = new EmptyString(property.ValueProvider);
                return property;
            }
        }

        class EmptyString : IValueProvider
        {
            readonly IValueProvider inner;

            public EmptyString(IValueProvider inner)
            {
                this.inner = inner;
            }

            public object GetValue(object target) { return inner.GetValue(target) ?? ""; }
            public void SetValue(object target, object value) { inner.SetValue(target, value); }
        }
    }
}
