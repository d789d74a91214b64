/*
 * Applies the nested text styles listed for the current language, or the default list when that
 * language has no entry. The nested entries are ordinary styles applied in array order, so later
 * ones override earlier ones on the same property.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TextStyleLocalized : TextStyleBase
{
    [Serializable]
    public struct LanguageTextStyles
    {
        public LanguageCode languageCode;
        public TextStyleBase [] textStyles;
    }

    public TextStyleBase [] defaultTextStyles;
    public List<LanguageTextStyles> languageTextStyles;
    [NonSerialized]
    private Dictionary<LanguageCode, LanguageTextStyles> _dict;

    public override void ApplyStyle(TMP_Text textElement)
    {
        var textStyles = GetTextStylesByLanguageCode(Language.CurrentLanguage());
        for (int i = 0; i < textStyles.Length ; i++)
        {
            // Null slots are skipped, so empty array entries do not stop the rest from applying.
            if(textStyles[i] == null) continue;
            textStyles[i].ApplyStyle(textElement);
        }
    }

    private TextStyleBase[] GetTextStylesByLanguageCode(LanguageCode languageCode)
    {
        // Built once on first use: Dictionary.Add throws if two entries share a language code, and
        // later edits to the list are not picked up.
        if(_dict == null)
        {
            _dict = new Dictionary<LanguageCode, LanguageTextStyles>();
            for (int i = 0; i < languageTextStyles.Count; i++)
            {
                var languageTextStyle = languageTextStyles[i];
                _dict.Add(languageTextStyle.languageCode, languageTextStyle);
            }
        }

        return _dict.ContainsKey(languageCode) == false ? defaultTextStyles : _dict[languageCode].textStyles;
    }
}
