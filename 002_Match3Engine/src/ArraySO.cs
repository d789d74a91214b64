/*
 * Generic ScriptableObject asset that holds a serialized array of Unity objects of type T.
 */
using UnityEngine;

public class ArraySO<T> : ScriptableObject where T : Object
{
    public T[] array;
}
