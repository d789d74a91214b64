/*
 * An abstract base for bank popup windows. OpenPopup stores the source ids on IapController and
 * keeps the callback, then runs a reachability check. While the check runs, a wait window is
 * shown. On success it moves on to OpenPopup(_callback); on failure it shows the lost-connection
 * popup and calls the callback with default parameters. OpenWindow opens the bank only if the
 * payment system initializes, and otherwise hands the stored callback to the lost-connection
 * popup. Closing by either path clears IsForceOpen.
 */
using System;
using Match3Level;
using UnityEngine;

public abstract class UIBankPopup : UIPopupWindow {
    public abstract SpecialOfferLocation Location();

    public abstract void RemovePack(UIBaseSpecialOfferPopup pack);

    public bool IsForceOpen { get; set; }

    /// <summary>
    /// The order matters here. The base window opens first, then OpenInit loads the bank offers for
    /// Location(), and last the OnOpenBankWindow hook runs for subclasses.
    /// </summary>
    public override void OpenWindow() {
        if (MonoSingleton<IapController>.Instance.TryInitializePaymentSystem()) {
            base.OpenWindow();
            OpenInit();
            OnOpenBankWindow();
        } else {
            var window = MonoSingleton<UIMainController>.Instance.GetWindow<UILostConnectionPopup>("LostConnection");
            window.OpenPopupWaitForIAPInitialized(_callback);
        }
    }

    protected virtual void OnOpenBankWindow() {
    }

    public void OpenPopup(string sourceTypeID, string sourceID, string levelSourceTypeId, Action<PopupCallbackParameters> callback, bool queue = false) {
        MonoSingleton<IapController>.Instance.CurrentSourceID = sourceID;
        MonoSingleton<IapController>.Instance.CurrentSourceTypeID = sourceTypeID;
        MonoSingleton<IapController>.Instance.CurrentLevelSourceTypeID = levelSourceTypeId;
        _callback = callback;
        TryOpenBankPopup();
    }

    /// <summary>
    /// This path skips the reachability check and leaves _callback as it is, then goes straight to
    /// the payment check in OpenWindow.
    /// </summary>
    public void OpenWindow(string sourceTypeID, string sourceID, string levelSourceTypeId) {
        MonoSingleton<IapController>.Instance.CurrentSourceID = sourceID;
        MonoSingleton<IapController>.Instance.CurrentSourceTypeID = sourceTypeID;
        MonoSingleton<IapController>.Instance.CurrentLevelSourceTypeID = levelSourceTypeId;
        OpenWindow();
    }

    /// <summary>
    /// A four-argument call binds to this overload and not to the one with the optional queue
    /// parameter, because C# prefers a candidate that needs no default arguments.
    /// </summary>
    public void OpenPopup(string sourceTypeID, string sourceID, string levelSourceTypeId, Action<PopupCallbackParameters> callback) {
        MonoSingleton<IapController>.Instance.CurrentSourceID = sourceID;
        MonoSingleton<IapController>.Instance.CurrentSourceTypeID = sourceTypeID;
        MonoSingleton<IapController>.Instance.CurrentLevelSourceTypeID = levelSourceTypeId;
        _callback = callback;
        TryOpenBankPopup();
    }

    /// <summary>
    /// CloseWindowAction passes default parameters to CloseWindow and then clears IsForceOpen.
    /// </summary>
    public void CloseWindowAction() {
        CloseWindow(default(PopupCallbackParameters));
        IsForceOpen = false;
    }

    public override void CloseWindow() {
        base.CloseWindow();
        IsForceOpen = false;
    }

    public void TryOpenBankPopup() {
        // OnCoinsButtonClickResult receives the check's bool result.
        var check = new InternetReachabilityCheck(1f, 3f, OnCoinsButtonClickResult, "8.8.8.8");
        var callbackArg = check.CheckReachability(true);
        // On a true return, the wait window opens now and SwitchWaitLoadingWindow is added to
        // resultCallback, so that when the callback fires the window is toggled again and closes.
        // On a false return, the lost-connection popup is shown at once.
        if (callbackArg) {
            SwitchWaitLoadingWindow(true);
            check.resultCallback += SwitchWaitLoadingWindow;
            return;
        }

        ShowLostConnectionPopup();
    }

    public void OnCoinsButtonClickResult(bool result) {
        if (result) {
            OpenPopup(_callback);
        } else {
            ShowLostConnectionPopup();
            // The caller's callback still runs on failure, with default parameters, so it hears
            // back either way.
            EventHelper.SafeCall(_callback, default(PopupCallbackParameters));
        }
    }

    /// <summary>
    /// The argument is ignored. The window is toggled by its current state, which is why the open
    /// in TryOpenBankPopup and the later resultCallback call pair up as open then close.
    /// </summary>
    private void SwitchWaitLoadingWindow(bool callbackArg) {
        var window = MonoSingleton<UIMainController>.Instance.GetWindow("WaitBackgroundWindow");
        if (window.IsWindowCompletelyClosed()) {
            window.OpenWindow();
        } else {
            window.CloseWindow();
        }
    }

    private void ShowLostConnectionPopup() {
        var window = MonoSingleton<UIMainController>.Instance.GetWindow<UILostConnectionPopup>("LostConnection");
        // The popup's parameter is ignored. Its only effect is to unlock match-3 input when the
        // current scene is Match3Scene.
        window.OpenPopupWaitForIAPInitialized(x =>
        {
             Match3UnlockCallback();
             return;
        });
    }

    private void Match3UnlockCallback() {
        if (MonoSingleton<SceneLoader>.Instance.CurrentSceneName.Equals("Match3Scene")) {
            Match3Engine.ControlAssistant.UnlockInput();
        }
    }

    public virtual void OpenInit() {
        MonoSingleton<GameController>.Instance.SpecialOffers.InitBankOffers(Location());
    }

    public virtual void AddPack(UIBaseSpecialOfferPopup pack) {
        AddChildPopup(pack, false);
    }
}
