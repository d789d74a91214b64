using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Font atlases per language; CurrentAtlass is the one for the language in use.
/// </summary>
[CreateAssetMenu(menuName = "Language/TextStyleAtlassesSettings")]
public class TextStyleAtlassesSettings : ScriptableObject
{
    public List<TextStyleAtlass> atlasses = new List<TextStyleAtlass>();

    public TextStyleAtlass CurrentAtlass
    {
        get
        {
            LanguageCode code = Language.CurrentLanguage();
            return atlasses.Find(x => x.code == code);
        }
    }
}
