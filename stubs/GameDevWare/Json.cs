// Stand-in for GameDevWare "Json & MessagePack Serialization": JSON text handed on to Newtonsoft.Json.
using System;
using Newtonsoft.Json;

namespace GameDevWare.Serialization
{
    /// <summary>
    /// Serializes and parses JSON through Newtonsoft.Json, ignoring the serialization options.
    /// </summary>
    [Flags]
    public enum SerializationOptions
    {
        None = 0,
        SuppressTypeInformation = 1
    }

    public static class Json
    {
        public static string SerializeToString<T>(T objectToSerialize, SerializationOptions options)
        {
            return JsonConvert.SerializeObject(objectToSerialize);
        }

        public static T Deserialize<T>(string jsonString)
        {
            return JsonConvert.DeserializeObject<T>(jsonString);
        }
    }
}
