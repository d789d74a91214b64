/*
 * Popup tied to a parent window. Init marks it inited, sets its localized text and follows the
 * parent's state. It closes when the parent starts closing and clears inited once the parent has
 * closed, which lets FairyTaleMatch3TaskLogic.Exit show it again.
 */
using UnityEngine;

public class UIFairyTalePointPopup : UIEventWindow
{
    public string descriptionKey;
    
    public TMPro.TMP_Text descriptionText;
    [HideInInspector]
    public bool inited = false;
    
    public override void Init(SpecialEventItem item)
    {
        base.Init(item);
        inited = true;

        descriptionText.text = Language.Get(descriptionKey, "Events");
        ParentWindow.OnCurrentWindowState += OnParentWindowStateChanged;
    }
    
    public override void OpenWindow()
    {
        base.OpenWindow();
    }

    /// <summary>
    /// Left empty, so the escape button does not close this popup.
    /// </summary>
    public override void TryCloseWindowByEscapeButton()
    {
    }
    
    private void OnParentWindowStateChanged(UIBaseWindow.WindowState state)
    {
        if (state == WindowState.CloseAnimation)
        {
            CloseWindow();
        }

        if (state == WindowState.Closed)
        {
            inited = false;
        }
    }
}
