/*
 * Special-offer popup that, after the base refresh, shows the coins reward amount as a plain,
 * ungrouped number.
 */
using UnityEngine;

public class UICoinsPackSpecialOffer : UISpecialOfferPopup
{

    public override void UpdateElements()
    {
        base.UpdateElements();

        CoinsReward coinsreward = _specialOffer.RewardsList.GetCoinsReward();

        _coinsTextElement.text = coinsreward.GetAmount().ToString();
    }
}
