/*
 * Asset holding an array of Unity objects with typed accessors. GetByIndex returns null on a type
 * mismatch, while GetArray throws if any element is not a T.
 */
using System.Linq;
using UnityEngine;

[CreateAssetMenu(menuName = "Scriptable Objects/ArraySO/Object", order = 100)]
public class ObjectArraySO : ArraySO<Object>
{
    public T GetByIndex<T>(int index) where T : Object 
    {
        return array[index] as T;
    }
    
    public T[] GetArray<T>() where T : Object
    {
        return array.Cast<T>().ToArray();
    }
}
