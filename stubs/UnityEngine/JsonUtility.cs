// Stand-in for UnityEngine.JsonUtility, through Newtonsoft.Json with Unity's rules: public and [SerializeField]
// fields only (no properties), [NonSerialized] skipped, no dictionaries, no UnityEngine.Object references.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializerSettings sSettings = new JsonSerializerSettings
        {
            ContractResolver = new UnityContractResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
        };

        public static string ToJson(object obj) => obj == null ? "" : JsonConvert.SerializeObject(obj, sSettings);

        // Nothing to read (null or empty) gives nothing, as Unity's does.
        public static T FromJson<T>(string json) => string.IsNullOrEmpty(json) ? default : JsonConvert.DeserializeObject<T>(json, sSettings);

        public static void FromJsonOverwrite(string json, object objectToOverwrite) =>
            JsonConvert.PopulateObject(json, objectToOverwrite, sSettings);

        // Reads a JSON value into a value of the given type with the same rules (prefab manifests' "values").
        internal static object FromJsonToken(Newtonsoft.Json.Linq.JToken token, Type type) =>
            token.ToObject(type, JsonSerializer.Create(sSettings));

        sealed class UnityContractResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType) =>
                new List<MemberInfo>(Serialization.SerializedFields(objectType, false));

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                p.Ignored = false;
                return p;
            }

            // A [Serializable] class deriving from a collection is written as Unity does: by its fields.
            protected override JsonContract CreateContract(Type objectType)
            {
                bool plain = objectType.IsArray || objectType.IsPrimitive || objectType == typeof(string)
                    || objectType.IsGenericType && objectType.Namespace == "System.Collections.Generic";
                JsonContract c = !plain && typeof(IEnumerable).IsAssignableFrom(objectType)
                    && (objectType.Attributes & TypeAttributes.Serializable) != 0
                    && objectType.Assembly != typeof(object).Assembly
                    ? CreateObjectContract(objectType)
                    : base.CreateContract(objectType);
                // Unity's ISerializationCallbackReceiver, if a type has its methods.
                if (objectType.GetInterface("ISerializationCallbackReceiver") != null)
                {
                    MethodInfo before = objectType.GetMethod("OnBeforeSerialize"), after = objectType.GetMethod("OnAfterDeserialize");
                    if (before != null) c.OnSerializingCallbacks.Add((o, ctx) => before.Invoke(o, null));
                    if (after != null) c.OnDeserializedCallbacks.Add((o, ctx) => after.Invoke(o, null));
                }
                return c;
            }
        }
    }
}
