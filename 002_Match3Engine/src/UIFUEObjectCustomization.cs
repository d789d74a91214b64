/*
 * Tutorial overlay for building customization. Tapping a highlighted skin moves to stage 1 and
 * selects that skin in the customization window.
 */
using Match3Engine.FUE;
using UnityEngine;

public class UIFUEObjectCustomization : UIFUEObject
{
    public GameObject stage1Elements;
    public GameObject stage2Elements;
    
    public RectTransform stage1TextPanelPosition;
    public RectTransform stage2TextPanelPosition;

    public void OnCustomizeButtonClick(int index)
    {
        SwitchStage(1);
        var customizeBuildingWindow = UIMainController.Instance.GetWindow<UICustomizeBuildingWindow>("CustomizeBuilding");
        // index is the element's position in the window's element list.
        customizeBuildingWindow.SelectBuildingSkin(index);
    }
}
