/*
 * ScriptableObject style whose subclasses format a TMP text element.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public abstract class TextStyleBase : ScriptableObject
{
    public abstract void ApplyStyle(TMP_Text textElement);
}
