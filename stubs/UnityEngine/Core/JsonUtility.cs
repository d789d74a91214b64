// Stand-in for UnityEngine.JsonUtility, handed on to Newtonsoft.Json with Unity's rules: the fields Unity serializes
// (public or [SerializeField], not static/readonly/[NonSerialized]; primitives, enums, strings, structs, [Serializable]
// classes, arrays and List<T> of them), no properties, no dictionaries; ISerializationCallbackReceiver is called.
// A UnityEngine.Object field is written as {"instanceID":n}; read back it takes an asset path or, in a prefab, the path
// of one of its objects (see Resources.cs), or stays null.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();

        void OnAfterDeserialize();
    }

    public static class JsonUtility
    {
        internal static readonly JsonSerializerSettings s_Settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityContractResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            NullValueHandling = NullValueHandling.Include,
            Error = (sender, args) => args.ErrorContext.Handled = true
        };

        public static string ToJson(object obj)
        {
            return ToJson(obj, false);
        }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
            {
                return "";
            }
            // A top-level array, list or primitive is written here as that JSON value. Unity's
            // ToJson supports only a class, struct, MonoBehaviour or ScriptableObject at the top
            // level.
            return JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, s_Settings);
        }

        public static T FromJson<T>(string json)
        {
            return (T)FromJson(json, typeof(T));
        }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            }
            object result = ObjectCopier.CreateLike(type);
            JsonConvert.PopulateObject(json, result, s_Settings);
            return result;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (!string.IsNullOrEmpty(json))
            {
                JsonConvert.PopulateObject(json, objectToOverwrite, s_Settings);
            }
        }
    }

    class UnityContractResolver : DefaultContractResolver
    {
        static readonly ObjectReferenceConverter s_Reference = new ObjectReferenceConverter();

        protected override List<MemberInfo> GetSerializableMembers(Type objectType)
        {
            return ObjectCopier.SerializedFields(objectType).Cast<MemberInfo>().ToList();
        }

        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            JsonProperty property = base.CreateProperty(member, memberSerialization);
            // An auto-property's backing field "<x>k__BackingField" is written as "x".
            property.PropertyName = member.Name.StartsWith("<") ? member.Name.Substring(1, member.Name.IndexOf('>') - 1) : member.Name;
            property.Ignored = false;
            property.Readable = true;
            property.Writable = true;
            property.Required = Required.Default;
            Type type = ((FieldInfo)member).FieldType;
            Type element = type.IsArray ? type.GetElementType() : type.IsGenericType ? type.GetGenericArguments()[0] : null;
            property.Converter = typeof(Object).IsAssignableFrom(type) ? s_Reference : null;
            if (type == typeof(string))
            {
                property.ValueProvider = new NullStringValueProvider(property.ValueProvider);
            }
            property.ItemConverter = element != null && typeof(Object).IsAssignableFrom(element) ? s_Reference : null;
            return property;
        }

        protected override JsonContract CreateContract(Type objectType)
        {
            if (objectType.IsArray || (objectType.IsGenericType && objectType.GetGenericTypeDefinition() == typeof(List<>))
                || objectType.IsPrimitive || objectType.IsEnum || objectType.Assembly == typeof(object).Assembly)
            {
                return base.CreateContract(objectType);
            }
            JsonObjectContract contract = CreateObjectContract(objectType);
            contract.DefaultCreator = () => ObjectCopier.CreateLike(objectType);
            contract.DefaultCreatorNonPublic = false;
            if (typeof(ISerializationCallbackReceiver).IsAssignableFrom(objectType))
            {
                contract.OnSerializingCallbacks.Add((o, c) => ((ISerializationCallbackReceiver)o).OnBeforeSerialize());
                contract.OnDeserializedCallbacks.Add((o, c) => ((ISerializationCallbackReceiver)o).OnAfterDeserialize());
            }
            return contract;
        }
    }

    // Unity writes a null string as "".
    class NullStringValueProvider : IValueProvider
    {
        readonly IValueProvider m_Inner;

        internal NullStringValueProvider(IValueProvider inner)
        {
            m_Inner = inner;
        }

        public object GetValue(object target)
        {
            return m_Inner.GetValue(target) ?? "";
        }

        public void SetValue(object target, object value)
        {
            m_Inner.SetValue(target, value);
        }
    }

    class ObjectReferenceConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return typeof(Object).IsAssignableFrom(objectType);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            JToken token = JToken.Load(reader);
            if (token.Type == JTokenType.String && AssetFiles.s_Prefab != null && !((string)token).StartsWith("Assets/"))
            {
                return AssetFiles.FindInPrefab((string)token, objectType);
            }
            if (token.Type == JTokenType.String)
            {
                return AssetFiles.Load((string)token, objectType);
            }
            return null;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("instanceID");
            writer.WriteValue(value is Object o && o ? o.GetInstanceID() : 0);
            writer.WriteEndObject();
        }
    }
}
