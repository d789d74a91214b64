using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps a list of objects of several subclasses through Unity's serializer, which would cut them
/// to the base class: each is stored as its type name and its own JSON.
/// </summary>
public static class SerializationHelper
{
    [Serializable]
    public class JSONSerializedElement
    {
        public string typeName;

        public string jsonData;
    }

    /// <summary>
    /// Refills target in place (it is only made when null), so repeated saves reuse the list.
    /// </summary>
    public static void SerializeNoAlloc<T>(List<T> source, ref List<JSONSerializedElement> target)
    {
        if (target == null)
        {
            target = new List<JSONSerializedElement>();
        }
        target.Clear();
        if (source == null)
        {
            return;
        }
        foreach (T item in source)
        {
            if (item == null)
            {
                continue;
            }
            target.Add(new JSONSerializedElement
            {
                typeName = item.GetType().AssemblyQualifiedName,
                jsonData = JsonUtility.ToJson(item)
            });
        }
    }

    /// <summary>
    /// Each element is made with constructorArgs and then filled from its JSON; an element whose
    /// type is gone is skipped.
    /// </summary>
    public static void DeserializeNoAlloc<T>(List<JSONSerializedElement> source, ref List<T> target, object[] constructorArgs)
    {
        if (target == null)
        {
            target = new List<T>();
        }
        target.Clear();
        if (source == null)
        {
            return;
        }
        foreach (JSONSerializedElement element in source)
        {
            Type type = Type.GetType(element.typeName);
            if (type == null || !typeof(T).IsAssignableFrom(type))
            {
                Debug.LogWarning("SerializationHelper: unknown type " + element.typeName);
                continue;
            }
            object item = Activator.CreateInstance(type, constructorArgs);
            JsonUtility.FromJsonOverwrite(element.jsonData, item);
            target.Add((T)item);
        }
    }
}
