/*
 * Special-event item that stores the piggy-bank balance, clamped to MaxBalance, and collects its
 * purchase parts from the event's parts. GetActiveBuyIapPart returns the first active part or
 * falls back to the first part. Description and confirm text come from pushing the balance into
 * that part's localization info. UpdateEvent shows the popup once when the bank counts as full and
 * marks it auto-shown; a confirmed purchase clears the shown flag. In this class m_MaxBalance is
 * never assigned, so MaxBalance stays zero unless a subclass supplies it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PiggyBank
{
    public class PiggyBankEventCoreItem : SpecialEventItem
    {
        public string rewardPopupId;

        [System.NonSerialized] protected int m_Balance;
        [System.NonSerialized] protected int m_MaxBalance;
        [System.NonSerialized] protected bool m_IsFullPopupShown;

        protected List<PiggyBankBuyIapEventPart> m_BuyIapParts;

        public virtual bool IsPopupAutoShown { get; set; }

        public virtual int Balance
        {
            get
            {
                return m_Balance;
            }
            set
            {
                // Values above MaxBalance are cut to it: with MaxBalance 500, setting 620 stores
                // 500. Values at or below the cap are stored unchanged.
                m_Balance = value > MaxBalance ? MaxBalance : value;
            }
        }

        public virtual int MaxBalance
        {
            get
            {
                return m_MaxBalance;
            }
        }

        public virtual bool IsFull
        {
            get
            {
                return m_Balance >= MaxBalance;
            }
        }

        public virtual bool IsFullByStage { get => IsFull; }

        public virtual bool IsFullPopupShown
        {
            get
            {
                return m_IsFullPopupShown;
            }
            set
            {
                m_IsFullPopupShown = value;
            }
        }

        public virtual int Stage => 0;

        public virtual void UpdateStage()
        {

        }

        public virtual List<PiggyBankBuyIapEventPart> BuyIapParts
        {
            get
            {
                if (m_BuyIapParts == null)
                {
                    m_BuyIapParts = new List<PiggyBankBuyIapEventPart>();
                    // The list is built once and cached, so parts added to the event afterwards
                    // are not included.
                    var eventParts = parts.FindAll(x => x is PiggyBankBuyIapEventPart);
                    for (int i = 0; i < eventParts.Count; i++)
                    {
                        m_BuyIapParts.Add(eventParts[i] as PiggyBankBuyIapEventPart);
                    }
                }
                return m_BuyIapParts;
            }
        }

        public override void ShowPopup()
        {
            m_Popup.OpenWindowInQueue();
        }

        public PiggyBankBuyIapEventPart GetActiveBuyIapPart()
        {
            PiggyBankBuyIapEventPart part = BuyIapParts.Find(x => x.IsActive);
            // Falls back to the first part when none is active; an empty part list makes the index
            // throw.
            if (!part)
            {
                part = BuyIapParts[0];
            }
            return part;
        }

        public override void UpdateEvent()
        {
            base.UpdateEvent();

            // The popup fires once per fill, because m_IsFullPopupShown stays true until a
            // confirmed purchase resets it.
            if (IsFullByStage && !m_IsFullPopupShown)
            {
                ShowPopup();
                IsPopupAutoShown = true;
                m_IsFullPopupShown = true;
            }
        }

        public virtual string GetDescription()
        {
            PiggyBankBuyIapEventPart part = GetActiveBuyIapPart();
            // Current is written on the part's localization object before reading, because the
            // formatted text uses it.
            part.LocalizationInfo.Current = Balance;
            return part.LocalizationInfo.MainDescription;
        }

        public virtual string GetConfirm()
        {
            PiggyBankBuyIapEventPart part = GetActiveBuyIapPart();
            part.LocalizationInfo.Current = Balance;
            return part.LocalizationInfo.ConfirmDescription;
        }

        public virtual string GetAnalyticsName()
        {
            return string.Empty;
        }
    }
}
