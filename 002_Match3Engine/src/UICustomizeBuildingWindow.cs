/*
 * Shows the skin options for one building, previews each tapped skin on that building and applies
 * the choice on accept, either for free or through a purchase. OpenCustomizeBuildingWindow stores
 * the building, its current skin and the callback, then rebuilds the pooled elements. Element
 * clicks change the selected skin and the preview. Accept, decline and escape all end in
 * CloseCustomizeBuildingWindow, which invokes the callback with Accepted and closes. CloseWindow
 * clears the callback, so it is not invoked again until the next opening.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UICustomizeBuildingWindow : UIBaseWindow
{
    public UICustomizeBuildingElement customizeBuildingTemplate;
    public Transform customizeBuildingsRoot;
    public UIAdvancedLayoutGroup advancedLayoutGroup;
    public UICustomizeBuildingHint hintElement;
    public GameObject elementsPoolContainer;

    private readonly List<UICustomizeBuildingElement> _list = new List<UICustomizeBuildingElement>();
    private System.Action<PopupCallbackParameters> _callback;
    private Building _targetBuilding;
    private BuildingSkinOption _selectedSkin;
    private bool _freeCustomization;
    private UIPool<UICustomizeBuildingElement> _elementsPool;
    public bool includeLockedSkins = false;

    protected override void CreateWindow()
    {
        base.CreateWindow();
        _elementsPool = new UIPool<UICustomizeBuildingElement>(customizeBuildingTemplate, customizeBuildingsRoot, 3, elementsPoolContainer);
    }

    public override void OpenWindow()
    {
        base.OpenWindow();
        hintElement.HideHint();
    }

    public override void CloseWindow()
    {
        _callback = null;
        base.CloseWindow();
    }

    public void OpenCustomizeBuildingWindow(Building building, System.Action<PopupCallbackParameters> callback, bool freeCustomization = false)
    {
        UIMainController.Instance.AutoCloseAllWindow<UIGameFUEWindow>();

        OpenWindow();
        _callback = callback;
        _targetBuilding = building;
        // The current skin is the starting selection, so accepting without a tap reapplies it.
        _selectedSkin = _targetBuilding.GetCurrentBuildingSkin();
        _freeCustomization = freeCustomization;
        var skins = _targetBuilding.SkinOptions;

        // Elements from the previous opening go back to the pool before the list is refilled.
        ClearElements();
        FillElements(skins.Values);
    }

    public void OnAcceptButtonClick()
    {
        if(_freeCustomization)
        {
            _targetBuilding.GetFreeCustomization(_selectedSkin);
            CloseCustomizeBuildingWindow();
        }
        else
        {
            // For an unpurchased skin, a failed buy reverts the preview to the current skin and
            // opens the bank popup.
            if(!_selectedSkin.Purchased)
            {
                if(!_targetBuilding.BuyCustomiazation(_selectedSkin))
                {
                    _targetBuilding.UpdateGameObjectCurrentSkin(BuildingTransitionType.None);

                    var bankWindow = UIMainController.Instance.GetWindow<UIBankPopup>("BankPopup");
                    bankWindow.OpenPopup("buildings", "customization", "none", x => {});
                }
            }

            // The update is attempted whether or not the purchase happened or succeeded. Its
            // result is ignored and the window closes either way.
            if(!_targetBuilding.TryUpdateCustomization(_selectedSkin)) { }

            CloseCustomizeBuildingWindow();
        }
    }

    public void OnDeclineButtonClick()
    {
        if(_freeCustomization)
        {
            // In free mode, declining applies the default skin rather than only reverting the
            // preview.
            _targetBuilding.GetFreeCustomization(_targetBuilding.GetDefaultCustomizeSkin());
        }
        else
        {
            // In paid mode, the preview is reverted to the building's current skin.
            _targetBuilding.UpdateGameObjectCurrentSkin(BuildingTransitionType.None);
        }

        CloseCustomizeBuildingWindow();
    }

    public void SelectBuildingSkin(int index)
    {
        // The index follows the order in which FillElements added the elements, which leaves out
        // locked skins unless includeLockedSkins is set. An out-of-range index throws.
        OnElementClick(_list[index]);
    }

    private void ClearElements()
    {
        _elementsPool.DestroyAll();
        _list.Clear();
    }

    private void FillElements(IEnumerable<BuildingSkinOption> skinOptions)
    {
        if (includeLockedSkins)
            foreach (var skinOption in skinOptions)
            {
                var element = CreateNewElement();
                element.SetSkin(skinOption);
            }
        else
            foreach (var skinOption in skinOptions)
            {
                // Options whose status is locked get no element when includeLockedSkins is off.
                if (skinOption.status != Shop.Status.locked)
                {
                    var element = CreateNewElement();
                    element.SetSkin(skinOption);
                }
            }

        // The layout is rebuilt once, after all elements have been added.
        advancedLayoutGroup.RebuildLayout();
    }

    private UICustomizeBuildingElement CreateNewElement()
    {
        var newElement = _elementsPool.Get(true);
        newElement.transform.SetParent(customizeBuildingsRoot, false);
        // The lambda captures this element, so its click selects this element's skin.
        newElement.button.onClick.AddListener(() => OnElementClick(newElement));
        _list.Add(newElement);

        return newElement;
    }

    private void OnElementClick(UICustomizeBuildingElement element)
    {
        hintElement.ShowHint(element, _freeCustomization);
        _selectedSkin = element.SkinOption;
        _targetBuilding.UpdateGameObjectSkin(element.SkinOption.Name, BuildingTransitionType.None);
    }

    private void CloseCustomizeBuildingWindow()
    {
        // The callback always reports Accepted, including after decline and escape.
        if(_callback != null)
            _callback.Invoke(new PopupCallbackParameters()
            {
                CallbackType = PopupCallbackType.Accepted
            });

        CloseWindow();
    }

    public override void TryCloseWindowByEscapeButton()
    {
        // Escape reverts the preview only in paid mode. In free mode the previewed skin stays
        // shown and nothing is applied.
        if(!_freeCustomization)
            _targetBuilding.UpdateGameObjectCurrentSkin(BuildingTransitionType.None);

        CloseCustomizeBuildingWindow();
    }
}
