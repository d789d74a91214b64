/*
 * Piggy bank purchase part that becomes buyable only when the bank balance equals MaxValue; its
 * purchase confirmation does nothing here, and GetBonusReward opens the reward popup filled with
 * the reward pack.
 */
using UnityEngine;

namespace PiggyBank
{
    public class PiggyBankBuyIapOnlyMaxEventPart : PiggyBankBuyIapEventPart
    {
        /// <summary>
        /// Exact equality: a balance of MaxValue minus one, or one above MaxValue, is not ready.
        /// </summary>
        public override bool IsReadyToBuy => PiggyBankEventItem.Balance == MaxValue;

        public Products.ProductsPack reward;

        protected override void OnPurchaseConfirmed(IAPProduct iapProduct)
        {
        }

        private void GetBonusReward()
        {
            var window = MonoSingleton<UIMainController>.Instance.GetWindow<UIRewardPopup>(PiggyBankEventItem.rewardPopupId);
            if (window != null)
            {
                window.GiftsPack = reward;
                window.OpenWindow();
            }
        }
        
    }
}
