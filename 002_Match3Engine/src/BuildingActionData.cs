/*
 * Serializable record of a building action: its name, a navigation point name and an integer look
 * direction.
 */
using System;
using UnityEngine;

[Serializable]
public class BuildingActionData
{
    public string Name;
    public string NavigationPointName;

    public int DirectionToLook;
}
