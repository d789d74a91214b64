/*
 * Popup that shows a reward amount, runs an optional callback once when accepted, then closes with
 * an Accepted result; the escape button acts as accept.
 */
using System;
using Core;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UISimpleRewardPopup : UIPopupWindow
{
    public Image rewardImage;
    public Sprite rewardSptite;
    public TMP_Text coinsCount;

    private Action _onCloseCallback;

    public void SetData(int amount, RewardType rewardType = RewardType.Coins, Action callback = null)
    {
        coinsCount.text = amount.ToString();
        _onCloseCallback = callback;
    }

    public void ButtonAcceptAction()
    {
        EventHelper.SafeCall(_onCloseCallback);
        // Cleared after the call so a repeated accept does not run the callback again.
        _onCloseCallback = null;
        CloseWindow(new PopupCallbackParameters() {CallbackType = PopupCallbackType.Accepted});
    }

    public override void TryCloseWindowByEscapeButton()
    {
        ButtonAcceptAction();
    }
}
