// Part of the engine stand-in (no Unity type): fills a data asset's serialized fields from its JSON file, as the engine deserializes its assets.
// The file is one JSON object whose keys are the serialized field names (public fields and [SerializeField] ones, as the engine saves them), nested serializable classes and arrays alike.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    internal static class SerializedJson
    {
        static readonly JsonSerializerSettings s_settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            MissingMemberHandling = MissingMemberHandling.Ignore,
        };

        internal static void Populate(Object asset, byte[] json)
        {
            string text = Encoding.UTF8.GetString(json).TrimStart('\uFEFF');
            try
            {
                JsonConvert.PopulateObject(text, asset, s_settings);
            }
            catch (JsonException e)
            {
                Debug.LogError("Unable to read the asset " + asset.name + ": " + e.Message);
            }
        }

        // The engine serializes fields only: public ones and [SerializeField] ones, not static, readonly or [NonSerialized].
        class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                List<MemberInfo> members = new List<MemberInfo>();
                for (Type t = objectType; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
                        {
                            members.Add(f);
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
        }
    }
}
