// Stand-in for TextMesh Pro's TMP_InputField and TMP_Dropdown (namespace TMPro): they hold their text,
// options and value and fire their events when these change.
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

        string m_Text = "";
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
        [Serializable]
        public class OptionData
        {
            public string text;

            public OptionData(string text)
            {
                this.text = text;
            }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int>
        {
        }

        public TMP_Text captionText;
        public List<OptionData> options = new List<OptionData>();
        public DropdownEvent onValueChanged = new DropdownEvent();
        int m_Value;

        public int value
        {
            get { return m_Value; }
            set
            {
                value = Mathf.Clamp(value, 0, Math.Max(options.Count - 1, 0));
                if (value == m_Value)
                {
                    return;
                }
                m_Value = value;
                RefreshShownValue();
                onValueChanged.Invoke(m_Value);
            }
        }

        public void AddOptions(List<string> optionList)
        {
            foreach (var option in optionList)
            {
                options.Add(new OptionData(option));
            }
            RefreshShownValue();
        }

        void RefreshShownValue()
        {
            if (captionText != null)
            {
                captionText.text = m_Value < options.Count ? options[m_Value].text : "";
            }
        }
    }
}
