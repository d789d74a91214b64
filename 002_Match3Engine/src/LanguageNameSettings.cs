/*
 * Editor-created asset listing per-language display data: each entry ties a language code to a
 * sheet title, a text key and a fixed name, with one shared isFixed flag.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Language/LanguageNameSettings")]
public class LanguageNameSettings : ScriptableObject
{
    [System.Serializable]
    public struct LanguageName
    {
        public LanguageCode code;

        public string sheetTitle;

        public string textKey;
        public string fixedName;
    }

    public bool isFixed;
    public List<LanguageName> names = new List<LanguageName>();
}
