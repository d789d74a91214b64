/*
 * Builds localized text from configured keys and a min/max range; the caller sets Current before
 * reading either description.
 */
using System;
using UnityEngine;

namespace PiggyBank
{
    [Serializable]
    public class PiggyBankLocalizationInfo
    {
        [SerializeField] protected int m_Min;
        [SerializeField] protected int m_Max;
        protected int m_Current;

        [SerializeField] protected string m_SheetKey;

        [SerializeField] protected string m_MainDescriptionKey;
        [SerializeField] protected string m_ConfirmDescriptionKey;

        public int Current
        {
            get
            {
                return m_Current;
            }
            set
            {
                m_Current = value;
            }
        }

        public string MainDescription
        {
            get
            {
                // Format arguments are {0} current, {1} min, {2} max, {3} left to max and {4}
                // above min. Example: Current 120, Min 100 and Max 300 give 180 and 20.
                return string.Format(Language.Get(m_MainDescriptionKey, m_SheetKey), m_Current, m_Min, m_Max, m_Max - m_Current, m_Current - m_Min);
            }
        }

        public string ConfirmDescription
        {
            get
            {
                return string.Format(Language.Get(m_ConfirmDescriptionKey, m_SheetKey), m_Current, m_Min, m_Max, m_Max - m_Current, m_Current - m_Min);
            }
        }
    }
}
