/*
 * Picks the font asset for the current language from a serialized list, falling back to the
 * default font, and assigns it to a text element.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class TextStyleLocalizedFontAsset : TextStyleBase
{
    [Serializable]
    public struct LanguageFontAsset
    {
        public LanguageCode languageCode;
        public TMP_FontAsset fontAsset;
    }

    public TMP_FontAsset defaultFontAsset;
    public List<LanguageFontAsset> languageFontAssets;
    [NonSerialized]
    private Dictionary<LanguageCode, LanguageFontAsset> _dict;

    public override void ApplyStyle(TMP_Text textElement)
    {
        textElement.font = GetFontAssetByLanguageCode(Language.CurrentLanguage());
    }

    private TMP_FontAsset GetFontAssetByLanguageCode(LanguageCode languageCode)
    {
        // Cached on the first call; ToDictionary throws when two entries share a language code.
        if(_dict == null) _dict = languageFontAssets.ToDictionary(x => x.languageCode);
        return _dict.ContainsKey(languageCode) == false ? defaultFontAsset : _dict[languageCode].fontAsset;                                                                                                                         
    }
}
