/*
 * Window that shows FUE guidance over the game: LoadFUE freezes the camera, destroys any loaded
 * FUE object, then creates the stage's prefab and opens it against this window. ShowTextBox places
 * localized FUE text at a target rect. CloseWindow unfreezes the camera, raises OnFUEComplete,
 * hides the text and restores the default tip window if a prefab had swapped in a custom one.
 * Opening is skipped when the FUE storage reports Disable.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Match3Engine;

public class UIGameFUEWindow : UIBaseWindow
{
    public Transform fueObjectsRoot;
    public RectTransform textPanel;
    public TMP_Text textElement;
    public GameObject tipWindow;

    protected GameObject _customTipWindow;

    /// <summary>
    /// Emptied before each load and filled only there, so it holds at most the current stage's
    /// object.
    /// </summary>
    private Dictionary<string, UIFUEObject> _fueObjects = new Dictionary<string, UIFUEObject>();

    public System.Action OnFUEComplete;

    public void LoadFUE(string stageName)
    {
        CameraController.Instance.IsFreezed = true;

        ClearFUEObjects();
        UIFUEObject fueGo = GetFUEGO(stageName);
        fueGo.OnOpen(this);
    }

    public void UnloadFUE(string stageName)
    {
        ClearFUEObjects();
        CloseWindow();
    }

    public override void OpenWindow()
    {
        var db = ResourceManager.GetGameFueStorage();

        if (db.Disable)
        {
            return;
        }

        base.OpenWindow();
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        CameraController.Instance.IsFreezed = false;
        EventHelper.SafeCall(OnFUEComplete);

        HideTextBox();

        if (_customTipWindow)
        {
            Destroy(_customTipWindow);
            tipWindow.SetActive(true);
            // textElement is pointed back at the default tip's text, since SetCustomTipWindow had
            // redirected it to the copy destroyed above.
            textElement = tipWindow.GetComponentInChildren<TMP_Text>();
            _customTipWindow = null;
        }
    }

    public void ShowTextBox(string localizationTextKey, RectTransform targetRect)
    {
        textPanel.gameObject.SetActive(true);
        textPanel.transform.position = targetRect.position;
        textElement.text = Language.Get(localizationTextKey, "FUE");
    }

    public void HideTextBox()
    {
        textPanel.gameObject.SetActive(false);
    }

    public GameObject GetFUE(string fueObjectName)
    {
        // Looks in the commonresources bundle under FUEPrefabs, while CreateFUEGO loads stage
        // prefabs from ui_main.
        return MonoSingleton<AssetBundlesLoader>.Instance.GetResourceAsset<GameObject>("commonresources", "FUEPrefabs", fueObjectName, "prefab", true);
    }

    public bool HasFUE(string fueObjectName)
    {
        return (GetFUE(fueObjectName)) != null;
    }

    /// <summary>
    /// Empty override: the escape button does not close this window.
    /// </summary>
    public override void TryCloseWindowByEscapeButton()
    {
    }

    private UIFUEObject GetFUEGO(string fueObjectName)
    {
        if (!_fueObjects.ContainsKey(fueObjectName))
        {
            CreateFUEGO(fueObjectName);
        }

        return _fueObjects[fueObjectName];
    }

    private void CreateFUEGO(string fueObjectName)
    {
        var prefab = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<GameObject>("ui_main", fueObjectName, true);
        UIFUEObject uiFUE = Instantiate(prefab).GetComponent<UIFUEObject>();

        // Passing false keeps the prefab's local layout rather than its world position.
        uiFUE.transform.SetParent(fueObjectsRoot, false);

        if (uiFUE.customTipWindow)
        {
            SetCustomTipWindow(uiFUE.customTipWindow);
        }

        _fueObjects.Add(fueObjectName, uiFUE);
        SetRootDirty();
    }

    public void SetCustomTipWindow(GameObject customTipWindow)
    {
        tipWindow.SetActive(false);
        // Only one custom tip exists at a time: any previous copy is destroyed before the new one
        // is placed under textPanel and drawn last.
        if (_customTipWindow) Destroy(_customTipWindow);
        _customTipWindow = Instantiate(customTipWindow, textPanel);
        _customTipWindow.transform.SetAsLastSibling();
        textElement = _customTipWindow.GetComponentInChildren<TMP_Text>();
    }

    private void ClearFUEObjects()
    {
        foreach (var fueObject in _fueObjects.Values)
        {
            Destroy(fueObject.gameObject);
        }

        _fueObjects.Clear();
    }

    private void SetRootDirty()
    {
        // Turning the root off and on again makes Unity run OnDisable and OnEnable again on its
        // children.
        fueObjectsRoot.gameObject.SetActive(false);
        fueObjectsRoot.gameObject.SetActive(true);
    }
}
