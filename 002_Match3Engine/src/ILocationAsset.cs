/*
 * Object here resolves to UnityEngine.Object, so T must be a Unity object type.
 */
using UnityEngine;

public interface ILocationAsset<T> where T : Object
{
    void PutObject(T obj);
}
