/*
 * Localization sheet and key to apply to the text target whose textId matches.
 */
using UnityEngine;

[System.Serializable]
public class TextKeyWithId
{
    [Space(5)]
    public string sheetTitle;
    public string textKey;
    public string textId = string.Empty;
}
