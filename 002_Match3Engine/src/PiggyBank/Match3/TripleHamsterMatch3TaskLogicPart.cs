/*
 * Match-3 task setup for the triple hamster event: it binds the event item and its active purchase
 * part and creates change-tracked coin and balance values.
 */
using UnityEngine.Events;

namespace PiggyBank.Match3
{
    [Assets.Scripts.Cutscene.NodeGroup("PiggyBank")]
    public class TripleHamsterMatch3TaskLogicPart : PiggyBankMatch3TaskLogicCorePart
    {
        public override void OnInit()
        {
            m_PiggyBankItem = (TripleHamsterEventItem) EventItem;
            m_PiggyBankPart = m_PiggyBankItem.GetActiveBuyIapPart();
            m_CoinsReward = new ChangingValue<int>(0);
            m_PrevBalance = new ChangingValue<int>(0);
            // Each new balance is written to the item, whose setter clamps it to the stage cap.
            m_NewBalance = new ChangingValue<int>(0, (prevBalance, newBalance) =>
            {
                m_PiggyBankItem.Balance = newBalance;
            });
        }
    }
}
