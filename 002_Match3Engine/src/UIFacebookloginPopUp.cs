/*
 * Login prompt that shows the coin reward from game settings and starts a login for that reward.
 * An optional bool open parameter marks that a reminder callback must run on close. Both buttons
 * and the escape key end in CloseWindow, so the callback runs on every close path.
 */
using MTools;
using TMPro;
using UnityEngine;

public class UIFacebookloginPopUp : UIBaseWindow
{
    [SerializeField] private TextMeshProUGUI _rewardMoneyLabel;
    private bool _needShowButton;
    
    public override void OpenWindow(object paramsData)
    {
        // Non-bool data leaves the previous flag value in place.
        if (paramsData is bool)
        {
            _needShowButton = (bool) paramsData;
        }
        this.OpenWindow();
    }
    public override void OpenWindow()
    {
        base.OpenWindow();
        _rewardMoneyLabel.text = ResourceManager.GetGameSettings().facebook_login_reward_coins.ToString();
    }
    public override void TryCloseWindowByEscapeButton()
    {
        this.ClickCloseButton();
    }

    public void FbLoginButtonAction()
    {
        FacebookActions.LoginToFbWithInternetChecking(FacebookActions.FbLoginRewardedType.RewardedCoins);
        CloseWindow();
    }

    public void ClickCloseButton()
    {
        FacebookActions.ClearInternalFbCallBack();
        CloseWindow();
    }
    public override void CloseWindow()
    {
        if (_needShowButton)
        {
            FacebookActions.CallFbReminderCb();
        }
       
        base.CloseWindow();
    }
}
