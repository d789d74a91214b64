// Stand-in for TextMesh Pro's TMP_InputField and TMP_Dropdown (namespace TMPro): the field holds its text
// and fires onValueChanged when it changes; the dropdown holds its options and shows the selected one.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_InputField : Selectable
    {
        public delegate char OnValidateInput(string text, int charIndex, char addedChar);

        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [SerializeField] string m_Text = "";
        public int characterLimit;
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public OnValidateInput onValidateInput;

        public string text
        {
            get { return m_Text; }
            set
            {
                value = value ?? "";
                if (characterLimit > 0 && value.Length > characterLimit)
                {
                    value = value.Substring(0, characterLimit);
                }
                if (value == m_Text)
                {
                    return;
                }
                m_Text = value;
                onValueChanged.Invoke(value);
            }
        }

        /// <summary>No keyboard here: focusing changes nothing.</summary>
        public void ActivateInputField()
        {
        }
    }

    public class TMP_Dropdown : Selectable
    {
        public TMP_Text captionText;
        readonly List<string> options = new List<string>();

        /// <summary>The caption shows the first option, the one selected at start.</summary>
        public void AddOptions(List<string> optionList)
        {
            options.AddRange(optionList);
            if (captionText != null && options.Count > 0)
            {
                captionText.text = options[0];
            }
        }
    }
}
