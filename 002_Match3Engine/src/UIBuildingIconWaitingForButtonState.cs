/*
 * Icon type marker for a building waiting for a button press.
 */
using UnityEngine;

public class UIBuildingIconWaitingForButtonState : UIBuildingIconBase
{
    public override BuildingIconType GetIconType()
    {
        return BuildingIconType.WaitingForButton;
    }
}
