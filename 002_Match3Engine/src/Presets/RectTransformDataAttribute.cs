/*
 * Attribute that marks a RectTransformData field. It maps RectTransform property names to the
 * matching RectTransformData field names and carries an optional type string. The parameterless
 * constructor maps all seven fields, with localEulerAngles feeding rotation and localScale feeding
 * scale.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Presets
{
    public class RectTransformDataAttribute : PropertyAttribute
    {
        public Dictionary<string, string> propertiesNames;
        public string type = string.Empty;

        public RectTransformDataAttribute()
        {
            propertiesNames = new Dictionary<string, string>()
            {
                {"anchoredPosition", "anchoredPosition"},
                {"sizeDelta", "sizeDelta"},
                {"anchorMin", "anchorMin"},
                {"anchorMax", "anchorMax"},
                {"pivot", "pivot"},
                {"localEulerAngles", "rotation"},
                {"localScale", "scale"},
            };
        }

        public RectTransformDataAttribute(Dictionary<string, string> propertiesNames)
        {
            this.propertiesNames = propertiesNames;
        }

        public RectTransformDataAttribute(params string[] propertiesNames)
        {
            this.propertiesNames = new Dictionary<string, string>();

            // Names come in pairs of property then field, so
            // ("pivot","pivot","localScale","scale") gives two entries. An odd count leaves the
            // map empty, and a repeated property name makes Dictionary.Add throw.
            if (propertiesNames.Length % 2 == 0)
            {
                for (int i = 0; i < propertiesNames.Length; i += 2)
                {
                    this.propertiesNames.Add(propertiesNames[i], propertiesNames[i + 1]);
                }
            }
        }

        public RectTransformDataAttribute(string type, params string[] propertiesNames)
        {
            this.type = type;
            this.propertiesNames = new Dictionary<string, string>();

            if (propertiesNames.Length % 2 == 0)
            {
                for (int i = 0; i < propertiesNames.Length; i += 2)
                {
                    this.propertiesNames.Add(propertiesNames[i], propertiesNames[i + 1]);
                }
            }
        }
    }
}
