/*
 * Event item for a three-stage piggy bank: purchase parts sorted by cap define the stages, the
 * balance is clamped to the current stage's cap, and a stage counter advances once per purchase.
 * GetIapParts builds and caches the sorted list on first use, and Stage, MaxBalance, IsFull and
 * the balance setter all index into it. Save and Load store the raw stage counter together with
 * the balance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PiggyBank
{
    [CreateAssetMenu(menuName = "SpecialEvent/TripleHamsterEventItem")]
    public class TripleHamsterEventItem : PiggyBankEventCoreItem
    {
        /// <summary>
        /// Cache of the purchase parts in ascending MaxValue order.
        /// </summary>
        private List<PiggyBankBuyIapOnlyMaxEventPart> m_sortedIapParts;
        
        [NonSerialized] private int m_stage = 0;
      
        public override int Balance
        {
            get { return m_Balance; }
            set
            {
                // Values above the current stage's cap are cut to it and show the popup; for
                // example, cap 500 and value 620 store 500.
                if (value > GetIapParts[Stage].MaxValue)
                {
                    m_Balance = GetIapParts[Stage].MaxValue;
                    ShowPopup();
                }
                else
                {
                    m_Balance = value;
                }
            }
        }
        
        public override int MaxBalance
        {
            get
            {
                // Zero means not yet computed; the top stage's cap is used as the overall maximum.
                if (m_MaxBalance != 0)
                    return m_MaxBalance;
                m_MaxBalance = GetIapParts[GetIapParts.Count - 1].MaxValue;
                return m_MaxBalance;
            }
        }
        
        public override int Stage
        {
            get
            {
                // UpdateStage can push m_stage past the last index; with 3 parts, an m_stage of 3
                // reads as 2.
                if(m_stage >= GetIapParts.Count)
                    return GetIapParts.Count - 1;
                return m_stage;
            }
        }
        
        /// <summary>
        /// Uses the raw counter, so it needs at least three purchases as well as the balance at the
        /// top cap.
        /// </summary>
        public override bool IsFull => Balance == GetIapParts[GetIapParts.Count-1].MaxValue && m_stage >= 3;
        public override bool IsFullByStage => Balance == GetIapParts[Stage].MaxValue;

        public List<PiggyBankBuyIapOnlyMaxEventPart> GetIapParts
        {
            get
            {
                if (m_sortedIapParts != null)
                    return m_sortedIapParts;
                var orderedEnumerable = GetParts<PiggyBankBuyIapOnlyMaxEventPart>();
                // The subtraction comparer sorts ascending by MaxValue.
                orderedEnumerable.Sort((x,y) => x.MaxValue - y.MaxValue);
                m_sortedIapParts = orderedEnumerable;
                return m_sortedIapParts;
            }
        }

        public override void StartEvent()
        {
            Balance = 0;
            base.StartEvent();
        }

        public override void Init()
        {
            m_Popup = GetSpecialEventPopup() as UISpecialEventPopup;
            m_sortedIapParts = GetIapParts;
            base.Init();
        }
        public PiggyBankBuyIapOnlyMaxEventPart GetActivePart() => GetIapParts[Stage];

        public override void Save(EventData.SEvent sEventData)
        {
            base.Save(sEventData);
            var piggyBankEvent = (EventData.STripleHamsterEvent) sEventData;
            piggyBankEvent.stage = m_stage;
            piggyBankEvent.balance = m_Balance;
        }

        public override void Load(EventData.SEvent sEventData)
        {
            base.Load(sEventData);
            var piggyBankEvent = (EventData.STripleHamsterEvent)sEventData;
            // Restored raw; the Stage getter clamps it on read.
            m_stage = piggyBankEvent.stage;
            m_Balance = piggyBankEvent.balance;
        }

        public override void UpdateStage() => m_stage++;

        protected override EventData.SEvent CreateNewSaveData() => new EventData.STripleHamsterEvent();

        public override string GetAnalyticsName() => "tripple_hamster";
    }
}
