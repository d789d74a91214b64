/*
 * Base icon pinned to a building's icon attach point; clicks go to the building, and subclasses
 * report their icon type.
 */
using System;
using UnityEngine;

public abstract class UIBuildingIconBase : UIMapAttachedElement
{
    protected Building _parent;

    public void AttachToBuilding(Building building)
    {
        _parent = building;
        SetTarget(building.Object.iconAttachPoint);
    }

    public void OnIconClick()
    {
        _parent.OnBuildingClick();
    }

    public abstract BuildingIconType GetIconType();
}
