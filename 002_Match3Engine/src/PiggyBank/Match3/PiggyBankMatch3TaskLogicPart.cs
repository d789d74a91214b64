/*
 * Variant of the core task logic whose OnInit casts EventItem to PiggyBankEventItem instead of the
 * core item type. It otherwise creates the same three counters with the same write-through
 * listener.
 */
using PiggyBank;
using UnityEngine;

namespace PiggyBank.Match3
{
    [Assets.Scripts.Cutscene.NodeGroup("PiggyBank")]
    public class PiggyBankMatch3TaskLogicPart : PiggyBankMatch3TaskLogicCorePart
    {
        public override void OnInit()
        {
            m_PiggyBankItem = (PiggyBankEventItem)this.EventItem;
            m_PiggyBankPart = m_PiggyBankItem.GetActiveBuyIapPart();

            m_CoinsReward = new ChangingValue<int>(0);

            m_PrevBalance = new ChangingValue<int>(0);
            m_NewBalance = new ChangingValue<int>(0,(int prevBalance, int newBalance)=> m_PiggyBankItem.Balance = newBalance);
        }
    }
}
