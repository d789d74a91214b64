/*
 * Wraps the GameDevWare Json serializer: strings pass through unchanged, any other value is
 * serialized without type information, and Deserialize parses text back into T.
 */
using GameDevWare.Serialization;
using UnityEngine;

public static class SerializationUtils
{
	public static string SerializeIfNotString<T>(T value)
	{
		var stringValue = value as string;
		if (stringValue != null)
			return value.ToString();

		return Serialize(value);
	}

	public static string Serialize<T>(T value)
	{
		return Json.SerializeToString(value, SerializationOptions.SuppressTypeInformation); 
	}

	public static T Deserialize<T>(string value)
	{
		return Json.Deserialize<T>(value);
	}
}
