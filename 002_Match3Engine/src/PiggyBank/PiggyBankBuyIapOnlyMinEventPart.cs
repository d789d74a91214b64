/*
 * Purchase part whose readiness uses the StartValue to MaxValue range, the same test as IsActive.
 */
namespace PiggyBank
{
    public class PiggyBankBuyIapOnlyMinEventPart : PiggyBankBuyIapEventPart
    {
        public override bool IsReadyToBuy
        {
            get
            {
                return PiggyBankEventItem.Balance >= StartValue && PiggyBankEventItem.Balance <= MaxValue;
            }
        }
    }
}
