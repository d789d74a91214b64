using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Window manager on the main canvas. Windows are found by nameId: those under windowsRoot and in
/// loaded scenes register themselves, the others are made from the PopupDatabase on first use.
/// Each frame it steps opening and closing windows, opens the next queued window once no other
/// window is shown, and passes Escape to the top window.
/// </summary>
public class UIMainController : MonoSingleton<UIMainController>
{
    public static event Action<string> OnWindowAdded;

    #region Fields

    public Transform windowsRoot;
    public Transform poolContainer;
    public PopupDatabase popupDatabase;

    private readonly Dictionary<string, UIBaseWindow> _windows = new Dictionary<string, UIBaseWindow>();
    private readonly List<UIBaseWindow> _toOpenQueue = new List<UIBaseWindow>();
    private readonly List<UIBaseWindow> _openedWindows = new List<UIBaseWindow>();
    private readonly List<UIBaseWindow> _changingWindows = new List<UIBaseWindow>();
    private Canvas _mainCanvas;
    private bool _instantiating;

    #endregion

    #region Unity

    protected override void Init()
    {
        base.Init();
        // The loading screen stays open across scene switches, so the canvas outlives them.
        DontDestroyOnLoad(transform.root.gameObject);
        if (windowsRoot == null)
        {
            windowsRoot = transform;
        }
        foreach (var window in windowsRoot.GetComponentsInChildren<UIBaseWindow>(true))
        {
            AddWindow(window);
        }
    }

    private void Update()
    {
        foreach (var window in _changingWindows.ToArray())
        {
            if (window == null || !window.UpdateWindowState())
            {
                _changingWindows.Remove(window);
            }
        }
        TryOpenFromQueue();
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            var top = GetTopWindow();
            if (top != null && !top._preventEscape)
            {
                top.TryCloseWindowByEscapeButton();
            }
        }
    }

    #endregion

    #region Windows

    public UIBaseWindow GetWindow(string name)
    {
        UIBaseWindow window;
        if (_windows.TryGetValue(name, out window) && window != null)
        {
            return window;
        }
        if (popupDatabase != null)
        {
            int index;
            var source = popupDatabase.GetWindow<UIBaseWindow>(name, out index);
            if (source != null)
            {
                // The copy registers here under its name, rather than from its own Awake; it is made (CreateWindow)
                // while active, as its children are looked up then, and is closed at once.
                _instantiating = true;
                window = Instantiate(source, windowsRoot, false);
                _instantiating = false;
                window.nameId = name;
                AddWindow(window);
                window.HideWindowImmediately();
                return window;
            }
        }
        Debug.LogError("UIMainController: no window " + name);
        return null;
    }

    public T GetWindow<T>(string name) where T : UIBaseWindow
    {
        return GetWindow(name) as T;
    }

    public bool HasWindow(string name)
    {
        UIBaseWindow window;
        return _windows.TryGetValue(name, out window) && window != null;
    }

    public void AddWindow(UIBaseWindow window)
    {
        if (window == null || _instantiating)
        {
            return;
        }
        string id = string.IsNullOrEmpty(window.nameId) ? window.name : window.nameId;
        UIBaseWindow registered;
        // A live window keeps its id; a copy made of it has to be added under an id of its own.
        if (_windows.TryGetValue(id, out registered) && registered != null)
        {
            return;
        }
        _windows[id] = window;
        window.InitWindow();
        if (window.IsWindowVisible() && !_openedWindows.Contains(window))
        {
            _openedWindows.Add(window);
        }
        if (OnWindowAdded != null)
        {
            OnWindowAdded(id);
        }
    }

    public void RemoveWindow(UIBaseWindow window)
    {
        foreach (var pair in new List<KeyValuePair<string, UIBaseWindow>>(_windows))
        {
            if (pair.Value == window)
            {
                _windows.Remove(pair.Key);
            }
        }
        _toOpenQueue.Remove(window);
        _openedWindows.Remove(window);
    }

    public Canvas GetMainCanvas()
    {
        if (_mainCanvas == null)
        {
            _mainCanvas = GetComponent<Canvas>();
        }
        return _mainCanvas;
    }

    /// <summary>
    /// A window on screen that is not part of another window.
    /// </summary>
    private static bool IsShown(UIBaseWindow window)
    {
        return window != null && window.ParentWindow == null && window.IsWindowVisible() && window.gameObject.activeInHierarchy;
    }

    public int GetActiveWindowsCount()
    {
        int count = 0;
        foreach (var window in new HashSet<UIBaseWindow>(_windows.Values))
        {
            if (IsShown(window))
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Closes every shown window except those marked IUIDisableAutoClose; child windows are left
    /// to their parents.
    /// </summary>
    public void AutoCloseAllWindow()
    {
        AutoCloseAllWindow<UIBaseWindow>();
    }

    public void AutoCloseAllWindow<T>() where T : UIBaseWindow
    {
        foreach (var window in new HashSet<UIBaseWindow>(_windows.Values))
        {
            if (window != null && window is T && !(window is IUIDisableAutoClose) && window.ParentWindow == null && window.IsWindowVisible())
            {
                window.CloseWindow();
            }
        }
    }

    public void ShowQuitGameWindow()
    {
        var window = GetWindow<UIPopupWindow>(UIConstants.POPUP_QUIT_GAME);
        if (window == null)
        {
            return;
        }
        window.OpenPopup(x =>
        {
            if (x.CallbackType == PopupCallbackType.Accepted)
            {
                Application.Quit();
            }
        });
    }

    /// <summary>
    /// The last opened window that is not laid out inside another window (packs, event parts).
    /// </summary>
    private UIBaseWindow GetTopWindow()
    {
        _openedWindows.RemoveAll(x => x == null);
        for (int i = _openedWindows.Count - 1; i >= 0; i--)
        {
            var parent = _openedWindows[i].transform.parent;
            if (_openedWindows[i].gameObject.activeInHierarchy && (parent == null || parent.GetComponentInParent<UIBaseWindow>() == null))
            {
                return _openedWindows[i];
            }
        }
        return null;
    }

    internal void OnWindowOpening(UIBaseWindow window)
    {
        _toOpenQueue.Remove(window);
        _openedWindows.Remove(window);
        _openedWindows.Add(window);
        if (!_changingWindows.Contains(window))
        {
            _changingWindows.Add(window);
        }
    }

    internal void OnWindowClosing(UIBaseWindow window)
    {
        _openedWindows.Remove(window);
        if (!_changingWindows.Contains(window))
        {
            _changingWindows.Add(window);
        }
    }

    #endregion

    #region Queue

    /// <summary>
    /// Opens the window now when nothing else is shown, otherwise after the windows before it.
    /// </summary>
    internal void AddToOpenQueue(UIBaseWindow window)
    {
        if ((window.IsWindowVisible() && window.CurrentState != UIBaseWindow.WindowState.CloseAnimation) || _toOpenQueue.Contains(window))
        {
            return;
        }
        _toOpenQueue.Add(window);
        TryOpenFromQueue();
    }

    public void ClearToOpenQueue()
    {
        _toOpenQueue.Clear();
    }

    private void TryOpenFromQueue()
    {
        _toOpenQueue.RemoveAll(x => x == null);
        if (_toOpenQueue.Count == 0 || IsQueueBlocked())
        {
            return;
        }
        foreach (var window in _toOpenQueue)
        {
            var conditional = window as IWindowCanOpenFromQueue;
            if (conditional == null || conditional.CanShow())
            {
                _toOpenQueue.Remove(window);
                window.OpenWindow();
                return;
            }
        }
    }

    private bool IsQueueBlocked()
    {
        foreach (var window in _windows.Values)
        {
            // A tutorial's overlay opens the windows it points at under itself.
            if (IsShown(window) && !(window is IUIDisableAutoClose) && !(window is UIGameFUEWindow))
            {
                return true;
            }
        }
        return false;
    }

    #endregion
}
