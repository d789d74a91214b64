/*
 * Windows register with UIMainController from Awake and are set up once by InitWindow, which also
 * runs on the first open. OpenWindow and CloseWindow only set the starting state, tell the
 * controller and start the animation. After that, UpdateWindowState moves the state on, and its
 * result tells whether more steps are needed. The Immediately variants run the whole sequence
 * within one call. A window also keeps child windows found by nameId, and the children marked to
 * close with it begin closing when it does.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of every screen under UIMainController. A window goes Active (shown) -> OpenAnimation ->
/// Opened -> RunTime -> Open (held), and CloseAnimation -> Closed (hidden); the main controller
/// steps it one state a frame and waits on the window animation.
/// </summary>
public class UIBaseWindow : MonoBehaviour
{
    /// <summary>
    /// Only equality tests are made against these values, so their declared order is not the order
    /// a window goes through.
    /// </summary>
    public enum WindowState
    {
        Open,
        OpenAnimation,
        Opened,
        Active,
        RunTime,
        CloseAnimation,
        Closed
    }

    /// <summary>
    /// Showing is another name for Open, the settled open state.
    /// </summary>
    public static class ItemState
    {
        public const WindowState Showing = WindowState.Open;
    }

    #region Fields

    /// <summary>
    /// The key that GetChildWindow and AddChildWindow match children by; of two children with the
    /// same nameId only the first is found.
    /// </summary>
    public string nameId;
    /// <summary>
    /// When left empty, InitWindow looks for the animation on the same GameObject; with none, the
    /// animated steps finish on the next update.
    /// </summary>
    public UIBaseWindowAnimation windowAnimation;
    // UIAssetReferences sets itself here; its AssetReferenceStarter loads the assets, so the
    // window only keeps the reference and builds without the asset loaders.
    public MonoBehaviour assetReferences;
    /// <summary>
    /// Alternate parents for child windows, matched by their GameObject name against the rootId
    /// given to AddChildWindow.
    /// </summary>
    public List<RectTransform> AdditionalRoots = new List<RectTransform>();

    /// <summary>
    /// Blocks only TryCloseWindowByEscapeButton; CloseWindow and HideWindowImmediately still close
    /// the window.
    /// </summary>
    protected internal bool _preventEscape;

    /// <summary>
    /// Closed until InitWindow reads the GameObject's active flag.
    /// </summary>
    private WindowState _currentState = WindowState.Closed;
    private bool _created;
    /// <summary>
    /// Called once at the next full close and then dropped; a later OpenWindow(callback) before
    /// that close replaces it.
    /// </summary>
    private Action<WindowCallbackParameters> _windowCallback;
    private readonly List<UIBaseWindow> _childWindows = new List<UIBaseWindow>();
    /// <summary>
    /// The children that begin closing when this window does; AddChildWindow never adds here, only
    /// AddChild with closeWithParent set.
    /// </summary>
    private readonly List<UIBaseWindow> _closeWithParent = new List<UIBaseWindow>();

    #endregion

    #region Properties

    public event Action<WindowState> OnCurrentWindowState;
    public event Action OnWindowOpen;
    public event Action OnWindowClosed;
    public event Action OnCloseWindowAction;

    public UIBaseWindow ParentWindow { get; set; }

    public WindowState CurrentState
    {
        get { return _currentState; }
    }

    /// <summary>
    /// Same value as CurrentState.
    /// </summary>
    public WindowState CurrentWindowState
    {
        get { return _currentState; }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Unity runs Awake when the GameObject is first active, so a window that starts inactive
    /// registers only then.
    /// </summary>
    private void Awake()
    {
        // Windows of a loaded scene register themselves; windows under the main canvas are found
        // by the controller.
        MonoSingleton<UIMainController>.Instance.AddWindow(this);
    }

    /// <summary>
    /// Called once, when the window is first registered or opened.
    /// </summary>
    protected virtual void CreateWindow()
    {
    }

    /// <summary>
    /// One-shot set-up. An object already active counts as Open at once, with no open animation, no
    /// OnWindowOpen and no state event, and CreateWindow runs after the state is set.
    /// </summary>
    internal void InitWindow()
    {
        if (_created)
        {
            return;
        }
        _created = true;
        if (windowAnimation == null)
        {
            windowAnimation = GetComponent<UIBaseWindowAnimation>();
        }
        _currentState = gameObject.activeSelf ? WindowState.Open : WindowState.Closed;
        CreateWindow();
    }

    /// <summary>
    /// Ignored while the window is visible, except during its close animation, which reopening cuts
    /// short. Example: in RunTime it returns; in CloseAnimation the window becomes Active again and
    /// plays the open animation.
    /// </summary>
    public virtual void OpenWindow()
    {
        if (IsWindowVisible() && _currentState != WindowState.CloseAnimation)
        {
            return;
        }
        BeginOpen();
        if (windowAnimation != null)
        {
            windowAnimation.PlayOpenAnimation();
        }
    }

    /// <summary>
    /// The base ignores paramsData.
    /// </summary>
    public virtual void OpenWindow(object paramsData)
    {
        OpenWindow();
    }

    public virtual void OpenWindow(Action<WindowCallbackParameters> callback)
    {
        // Stored even when the window is already open and OpenWindow returns early; the callback
        // then runs at the next close.
        _windowCallback = callback;
        OpenWindow();
    }

    public void OpenWindowInQueue()
    {
        // Opening is left to UIMainController's queue instead of happening now.
        MonoSingleton<UIMainController>.Instance.AddToOpenQueue(this);
    }

    private void BeginOpen()
    {
        // InitWindow runs while the object may still be inactive, so a first open reads the window
        // as Closed and not as already Open.
        InitWindow();
        gameObject.SetActive(true);
        // The controller is told before the state becomes Active and before OnWindowOpen listeners
        // run.
        MonoSingleton<UIMainController>.Instance.OnWindowOpening(this);
        SwitchState(WindowState.Active);
        if (OnWindowOpen != null)
        {
            OnWindowOpen();
        }
    }

    /// <summary>
    /// Any state other than Closed and CloseAnimation can be closed, the middle of an open
    /// animation included.
    /// </summary>
    public virtual void CloseWindow()
    {
        if (_currentState == WindowState.Closed || _currentState == WindowState.CloseAnimation)
        {
            return;
        }
        BeginClose();
        if (windowAnimation != null)
        {
            windowAnimation.PlayCloseAnimation();
        }
    }

    private void BeginClose()
    {
        // Order: the controller, then OnCloseWindowAction listeners, then the CloseAnimation
        // state, then the close-with-parent children.
        MonoSingleton<UIMainController>.Instance.OnWindowClosing(this);
        if (OnCloseWindowAction != null)
        {
            OnCloseWindowAction();
        }
        SwitchState(WindowState.CloseAnimation);
        // Iterates a copy because a child's close handlers may change the list; children now owned
        // by another parent are skipped.
        foreach (var child in _closeWithParent.ToArray())
        {
            if (child != null && child.ParentWindow == this)
            {
                child.CloseWindow();
            }
        }
    }

    /// <summary>
    /// From Closed or CloseAnimation it first opens as OpenWindow would, then passes through
    /// Opened, RunTime and Open in one call. OnCurrentWindowState fires for each step that changes
    /// the state. Example: starting from Open, it still fires Opened, RunTime and Open again.
    /// </summary>
    public virtual void ShowWindowImmediately()
    {
        if (_currentState == WindowState.Closed || _currentState == WindowState.CloseAnimation)
        {
            BeginOpen();
        }
        if (windowAnimation != null)
        {
            windowAnimation.ShowImmediately();
        }
        SwitchState(WindowState.Opened);
        SwitchState(WindowState.RunTime);
        SwitchState(WindowState.Open);
    }

    /// <summary>
    /// Closes within one call; from CloseAnimation, BeginClose is skipped so the controller and
    /// OnCloseWindowAction are not told twice.
    /// </summary>
    public void HideWindowImmediately()
    {
        if (_currentState == WindowState.Closed)
        {
            return;
        }
        if (_currentState != WindowState.CloseAnimation)
        {
            BeginClose();
        }
        if (windowAnimation != null)
        {
            windowAnimation.HideImmediately();
        }
        FinishClose();
    }

    /// <summary>
    /// Toggles the window: a visible one closes, a hidden or closing one opens.
    /// </summary>
    public void SwitchWindow()
    {
        if (IsWindowVisible() && _currentState != WindowState.CloseAnimation)
        {
            CloseWindow();
        }
        else
        {
            OpenWindow();
        }
    }

    /// <summary>
    /// Setting the current state again changes nothing and raises no event; overrides decide
    /// whether to call this base.
    /// </summary>
    public virtual void SwitchState(WindowState state)
    {
        if (_currentState == state)
        {
            return;
        }
        _currentState = state;
        if (OnCurrentWindowState != null)
        {
            OnCurrentWindowState(state);
        }
    }

    /// <summary>
    /// One step of the open or close sequence; returns false once the window has settled.
    /// </summary>
    internal bool UpdateWindowState()
    {
        if (windowAnimation != null)
        {
            windowAnimation.UpdateAnimation();
        }
        // Trace with no animation: an open takes four calls (Active to OpenAnimation, to Opened,
        // to RunTime, to Open), and only the last returns false. A close ends in one call from
        // CloseAnimation.
        switch (_currentState)
        {
            case WindowState.Active:
                SwitchState(WindowState.OpenAnimation);
                break;
            case WindowState.OpenAnimation:
                if (!IsAnimationPlaying())
                {
                    SwitchState(WindowState.Opened);
                }
                break;
            case WindowState.Opened:
                SwitchState(WindowState.RunTime);
                break;
            case WindowState.RunTime:
                SwitchState(WindowState.Open);
                break;
            case WindowState.CloseAnimation:
                if (!IsAnimationPlaying())
                {
                    FinishClose();
                }
                break;
        }
        // True in every state but Open and Closed.
        return _currentState != WindowState.Open && _currentState != WindowState.Closed;
    }

    private bool IsAnimationPlaying()
    {
        // A missing animation counts as finished.
        return windowAnimation != null && windowAnimation.IsAnimationPlaying();
    }

    private void FinishClose()
    {
        // Hidden before Closed is announced, so a handler may open the window again.
        gameObject.SetActive(false);
        SwitchState(WindowState.Closed);
        if (OnWindowClosed != null)
        {
            OnWindowClosed();
        }
        // The callback is taken and cleared before it runs, so a callback that reopens the window
        // with a new callback keeps the new one; it always receives
        // default(WindowCallbackParameters).
        var callback = _windowCallback;
        _windowCallback = null;
        EventHelper.SafeCall(callback, default(WindowCallbackParameters));
    }

    public virtual void TryCloseWindowByEscapeButton()
    {
        if (!_preventEscape)
        {
            CloseWindow();
        }
    }

    public void PreventWindowEscape(bool prevent)
    {
        _preventEscape = prevent;
    }

    public bool IsWindowVisible()
    {
        // CloseAnimation still counts as visible.
        return _currentState != WindowState.Closed;
    }

    public bool IsWindowCompletelyOpen()
    {
        // Active and OpenAnimation are visible but not completely open.
        return _currentState == WindowState.Opened || _currentState == WindowState.RunTime || _currentState == WindowState.Open;
    }

    public bool IsWindowCompletelyClosed()
    {
        return _currentState == WindowState.Closed;
    }

    #endregion

    #region Child windows

    /// <summary>
    /// Moves the window under the root named rootId (one of AdditionalRoots, else this window)
    /// and makes it a child; a child with the same nameId is reused.
    /// </summary>
    public T AddChildWindow<T>(T window, string rootId, Sibling sibling, bool active) where T : UIBaseWindow
    {
        // An existing child with the same nameId and type T is returned instead; the window passed
        // in is then neither moved nor activated.
        var existing = GetChildWindow<T>(window.nameId);
        if (existing != null)
        {
            return existing;
        }
        Transform root = transform;
        // The first entry whose name equals rootId is used; with none, this window's own transform
        // is the parent.
        var additionalRoot = AdditionalRoots.Find(x => x != null && x.name == rootId);
        if (additionalRoot != null)
        {
            root = additionalRoot;
        }
        // worldPositionStays false keeps the window's local position and size relative to the new
        // parent.
        window.transform.SetParent(root, false);
        if (sibling == Sibling.SetAsFirstSibling)
        {
            window.transform.SetAsFirstSibling();
        }
        else
        {
            window.transform.SetAsLastSibling();
        }
        // Added as a plain child, so it does not close with this window.
        AddChild(window, false);
        // Only the active flag changes; no open or close sequence runs, so the window state stays
        // as it was.
        window.gameObject.SetActive(active);
        return window;
    }

    protected void AddChild(UIBaseWindow window, bool closeWithParent)
    {
        // ParentWindow is overwritten even if another window held this one. That window's lists
        // keep it, though its BeginClose skips it because ParentWindow no longer points there.
        window.ParentWindow = this;
        if (!_childWindows.Contains(window))
        {
            _childWindows.Add(window);
        }
        if (closeWithParent && !_closeWithParent.Contains(window))
        {
            _closeWithParent.Add(window);
        }
    }

    public T GetChildWindow<T>(string childNameId) where T : UIBaseWindow
    {
        // First child with that nameId; if it is not a T, the result is null even though such a
        // child exists.
        return _childWindows.Find(x => x != null && x.nameId == childNameId) as T;
    }

    public void RemoveChildWindow(UIBaseWindow window)
    {
        _childWindows.Remove(window);
        _closeWithParent.Remove(window);
        // ParentWindow is cleared only if it still names this window.
        if (window != null && window.ParentWindow == this)
        {
            window.ParentWindow = null;
        }
    }

    #endregion
}
