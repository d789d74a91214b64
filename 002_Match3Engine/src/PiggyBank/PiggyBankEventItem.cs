/*
 * Concrete piggy-bank item whose MaxBalance is the largest MaxValue among its purchase parts,
 * computed on first read and cached. Save stores the balance in the event save data, and Load
 * assigns it through Balance, so a stored value above the cap is clamped. Init marks the item as
 * inited, fetches its popup and initializes every part with this item.
 */
using UnityEngine;

namespace PiggyBank
{
    [CreateAssetMenu(menuName = "SpecialEvent/PiggyBankEventItem")]
    public class PiggyBankEventItem : PiggyBankEventCoreItem
    {
        public override int MaxBalance
        {
            get
            {
                // Zero means not yet computed, so if every part's MaxValue is zero the scan reruns
                // on each read. Example: parts with MaxValue 200 and 500 give 500.
                if (m_MaxBalance == 0)
                {
                    for (int i = 0; i < BuyIapParts.Count; i++)
                    {
                        PiggyBankBuyIapEventPart iapPart = BuyIapParts[i];
                        if (iapPart.MaxValue >= m_MaxBalance)
                        {
                            m_MaxBalance = iapPart.MaxValue;
                        }
                    }
                }

                return m_MaxBalance;
            }
        }

        protected override EventData.SEvent CreateNewSaveData()
        {
            return new EventData.SPiggyBankEvent();
        }

        public override void Save(EventData.SEvent sEventData)
        {
            base.Save(sEventData);
            EventData.SPiggyBankEvent data = (EventData.SPiggyBankEvent)sEventData;
            data.balance = Balance;
        }

        public override void Load(EventData.SEvent sEventData)
        {
            base.Load(sEventData);
            EventData.SPiggyBankEvent data = (EventData.SPiggyBankEvent)sEventData;
            Balance = data.balance;
        }

        public override void Init()
        {
            Inited = true;
            m_Popup = (GetSpecialEventPopup()) as UISpecialEventPopup;
            for (int i = 0; i < parts.Count; i++)
            {
                parts[i].Init(this);
            }
        }

        public override string GetAnalyticsName()
        {
            return "hamster";
        }
    }
}
