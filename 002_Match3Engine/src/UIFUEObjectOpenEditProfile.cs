/*
 * Tutorial overlay for the profile window. It locks the window's buttons, outside taps and escape,
 * waits until the window is fully open, places the stage anchors over the name field and the
 * avatar list, and runs stage 0. After the name is edited and the on-screen keyboard closes, stage
 * 1 asks for an avatar. The first OnSelect closes the tutorial and unlocks everything.
 */
using Assets.Scripts.Core;
using UnityEngine;
using UnityEngine.UI;

public class UIFUEObjectOpenEditProfile : UIFUEObject
{
    private UIUserInputWindow _userInputWindow;


    public AssetBundleSkeletonAsset skeletonDataAsset;
    public string startAnimationName;

    [SerializeField]
    private RectTransform _st1Ancor;
    [SerializeField]
    private RectTransform _st2Ancor;
    [SerializeField]
    private Image _st2Back;

    public override void OnOpen(UIGameFUEWindow fueWindow)
    {
        _userInputWindow = UIMainController.Instance.GetWindow<UIUserInputWindow>("UserInput");
        _userInputWindow.ignoreOutsideTaps = true;
        _userInputWindow.PreventWindowEscape(true);
        _userInputWindow.okButton.interactable = false;
        _userInputWindow.closeButton.interactable = false;

        // base.OnOpen is deferred until the window is fully open, so the anchors read settled
        // positions. _fueWindow is set only at that point.
        var waiter = new WaitWhile(() => !_userInputWindow.IsWindowCompletelyOpen());
        InvokeHelper.Invoke(() => 
        {
            ShowFirstStage(fueWindow);
        }, waiter);

        
    }
    
    void ShowFirstStage(UIGameFUEWindow fueWindow)
    {
        _st1Ancor.position = _userInputWindow.inputField.transform.position;
        _st2Ancor.position = _userInputWindow.avatarController.transform.position;

        base.OnOpen(fueWindow);
    }

    public void OnChangeUserNameClick()
    {
        // Stage 0 is hidden directly here, and SwitchStage(1) later hides it again.
        stages[0].Hide();
        _userInputWindow.inputField.ActivateInputField();
        StartCoroutine(WaitForKeyBoard());
    }

    System.Collections.IEnumerator WaitForKeyBoard()
    {
        // Waits for the keyboard to appear, then for the end of a frame, then for the keyboard to
        // close.
        yield return new WaitWhile(() => !TouchScreenKeyboard.visible);
        yield return new WaitForEndOfFrame();
        yield return new WaitWhile(() => TouchScreenKeyboard.visible);

        NextStageSelectAvatar();
    }
    
    public void NextStageSelectAvatar()
    {
        SwitchStage(1);
        _userInputWindow.inputField.interactable = false;
        // CloseFue removes this handler, so it runs only once.
        _userInputWindow.avatarController.OnSelect += CloseFue;
    }

    public void CloseFue()
    {
        _userInputWindow.avatarController.OnSelect -= CloseFue;
        _fueWindow.CloseWindow();
        _userInputWindow.PreventWindowEscape(false);
        _userInputWindow.ignoreOutsideTaps = false;
        _userInputWindow.okButton.interactable = true;
        _userInputWindow.closeButton.interactable = true;
        _userInputWindow.inputField.interactable = true;
    }
}
