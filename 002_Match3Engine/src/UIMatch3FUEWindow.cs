/*
 * Tutorial popup window holding the text panel, the mask and the move tween used by the tutorial
 * actions. Both callbacks fire once and are then cleared, so they must be registered again for
 * each step. CloseWindowByButton raises onComplete before onClose.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class UIMatch3FUEWindow : UIBaseWindow
{
    public RectTransform textPanel;
    public TMP_Text textElement;
    public Transform root;
    public GameObject raycastBlocker;
    public Match3Engine.FUE.UIFUEMaskController mask;
    public UITweenMoveAnimation tween;
    public UnityAction onClose;
    public UnityAction onComplete;

    public void CloseWindowButtonAction()
    {
        EventHelper.SafeCall(onClose);
        onClose = null;
    }

    public void CloseWindowByButton()
    {
        EventHelper.SafeCall(onComplete);
        onComplete = null;
        CloseWindowButtonAction();
    }

    public void ShowTextBox(string localizationTextKey)
    {
        textPanel.gameObject.SetActive(true);
        textElement.text = Language.Get(localizationTextKey, "FUE");
    }

    public void HideTextBox()
    {
        textPanel.gameObject.SetActive(false);
    }
}
