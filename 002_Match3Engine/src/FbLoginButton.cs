/*
 * Facebook login button that shows itself from level 6 onward in the main match-3 mode, and only
 * while Facebook is not logged in. Clicking it starts a login with an internet check, passing the
 * serialized reward type.
 */
using Match3Engine;
using UnityEngine.UI;
using UnityEngine;

public class FbLoginButton : MonoBehaviour
{
    private Button _button;
    [SerializeField]
    private FacebookActions.FbLoginRewardedType _rewardedType;
    private bool _isSubscridedToFbCb;
    private Image _image;

    private void Awake()
    {
    }

    private void CheckFbLogin(bool isFbLogged)
    {
        gameObject.SetActive(false);
    }

    private void CheckFbLogout()
    { 
        gameObject.SetActive(true);
    }
    
    public void CheckButtonState()
    {
        // Example: level 5 in Main hides the button, and level 6 shows it unless Facebook is
        // already logged in.
        if (LevelLoadController.GetCurrentLevelNum() >= 6 && LevelLoadController.Match3Type == Match3Type.Main && !FacebookActions.IsFacebookLoggedIn())
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public void ClickButtonAction()
    {
        FacebookActions.LoginToFbWithInternetChecking(_rewardedType);
    }
}
