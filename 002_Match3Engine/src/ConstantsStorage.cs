/*
 * Stores named int, float and string constants in a ScriptableObject asset as three lists of
 * key-value pairs. Also defines a field attribute that carries a path, and small constant holders
 * whose key and value default to "none" and -1 (or "none") until set.
 */
using System.Collections.Generic;
using UnityEngine;

[System.AttributeUsage(System.AttributeTargets.Field, Inherited = true)]
public class ConstantsAttribute : PropertyAttribute
{
    /// <summary>
    /// Path string supplied to the attribute; this class only stores it.
    /// </summary>
    public string path;

    public ConstantsAttribute(string path)
    {
        this.path = path;
    }
}

[CreateAssetMenu(menuName = "Products/ConstantsStorage")]
public class ConstantsStorage : ScriptableObject
{
    public List<KeyStringIntPair> intValues = new List<KeyStringIntPair>();
    public List<KeyStringFloatPair> floatValues = new List<KeyStringFloatPair>();
    public List<KeyStringStringPair> stringValues = new List<KeyStringStringPair>();

    /// <summary>
    /// The generic base has no Serializable attribute; only the closed subclasses below carry it,
    /// and those are the types the three lists hold.
    /// </summary>
    public class KeyPair<T1, T2>
    {
        public T1 key;
        public T2 value;
    }

    [System.Serializable]
    public class KeyStringIntPair : KeyPair<string, int> { }
    [System.Serializable]
    public class KeyStringFloatPair : KeyPair<string, float> { }
    [System.Serializable]
    public class KeyStringStringPair : KeyPair<string, string> { }
}

/// <summary>
/// Like KeyPair, this generic holder is not marked Serializable. The int, string and float
/// subclasses are, and each sets its placeholder defaults in its constructor.
/// </summary>
public class GenericConstant<T>
{
    public string key;
    public T value;
}

[System.Serializable]
public class IntConstant : GenericConstant<int>
{
    public IntConstant()
    {
        this.key = "none";
        this.value = -1;
    }
}

[System.Serializable]
public class StringConstant : GenericConstant<string>
{
    public StringConstant()
    {
        this.key = "none";
        this.value = "none";
    }
}

[System.Serializable]
public class FloatConstant : GenericConstant<float>
{
    public FloatConstant()
    {
        this.key = "none";
        this.value = -1f;
    }
}
