/*
 * Purchase part that is ready whenever the balance lies in its inclusive MinValue to MaxValue
 * range.
 */
namespace PiggyBank
{
    public class PiggyBankBuyIapFromMinToMaxEventPart : PiggyBankBuyIapEventPart
    {
        public override bool IsReadyToBuy
        {
            get
            {
                return PiggyBankEventItem.Balance >= m_MinValue && PiggyBankEventItem.Balance <= m_MaxValue;
            }
        }
    }
}
