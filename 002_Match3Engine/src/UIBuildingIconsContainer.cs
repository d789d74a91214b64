/*
 * Keeps at most one state icon per building name under iconsRoot, created from the prefab mapped
 * to its icon type, plus one shared arrow icon for long presses. Adding an icon of a different
 * type replaces and destroys the old one, adding the same type keeps it, and removing destroys it.
 * Each new icon deactivates and reactivates the root.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIBuildingIconsContainer : MonoBehaviour
{
    public UIBuildingIconBuildingState buildingStatePrefab;
    public UIBuildingIconWaitingForButtonState waitingForButtonStatePrefab;

    public Transform iconsRoot;
    public UIBuildingArrowIcon buildingArrowIcon;

    private Dictionary<BuildingIconType, UIBuildingIconBase> _prefabs;
    /// <summary>
    /// Keyed by buildingName, so buildings that share a name share one entry.
    /// </summary>
    private Dictionary<string, UIBuildingIconBase> _icons = new Dictionary<string, UIBuildingIconBase>();

    private void Awake()
    {
        _prefabs = new Dictionary<BuildingIconType, UIBuildingIconBase>()
        {
            { BuildingIconType.BuildingState, buildingStatePrefab },
            { BuildingIconType.WaitingForButton, waitingForButtonStatePrefab }
        };
    }

    public void AddBuildingIcon(Building building, BuildingIconType type)
    {
        var buildingName = building.buildingName;

        if (_icons.ContainsKey(buildingName)) {
            var existIcon = _icons[buildingName];

            // The new icon is created and stored before the old one is destroyed.
            if (type != existIcon.GetIconType()) {
                var newIcon = CreateBuildingIcon(type);
                newIcon.AttachToBuilding(building);
                _icons[buildingName] = newIcon;
                DestoryBuildingIcon(existIcon);
            }
        } else {
            var icon = CreateBuildingIcon(type);
            icon.AttachToBuilding(building);
            _icons.Add(buildingName, icon);
        }
    }

    public void RemoveBuildingIcon(Building building)
    {
        var buildingName = building.buildingName;
        if (_icons.ContainsKey(buildingName)) {
            var icon = _icons[buildingName];
            _icons.Remove(buildingName);
            DestoryBuildingIcon(icon);
        }
    }

    public void ShowPressArrow(BuildingInteract buildingInteract)
    {
        // The arrow is a single shared instance, so showing it for one building moves it away from
        // any other.
        buildingArrowIcon.AttachToBuildingInteract(buildingInteract);
    }

    public void HidePressArrow(BuildingInteract buildingInteract)
    {
        buildingArrowIcon.DetachIcon();
    }

    private UIBuildingIconBase CreateBuildingIcon(BuildingIconType type)
    {
        // The dictionary indexer throws KeyNotFoundException for any type other than the two
        // mapped in Awake.
        var prefab = _prefabs[type];
        var icon = Instantiate(prefab.gameObject).GetComponent<UIBuildingIconBase>();
        // Passing false keeps the prefab's local layout instead of its world position.
        icon.transform.SetParent(iconsRoot, false);

        MakeDirtyIconsRoot();

        // The as cast yields null when this container has no RectTransform.
        icon.parentRectTransform = transform as RectTransform;

        return icon;
    }

    private void DestoryBuildingIcon(UIBuildingIconBase icon)
    {
        Destroy(icon.gameObject);
    }

    private void MakeDirtyIconsRoot()
    {
        // Deactivates and reactivates the root right after a child is added.
        iconsRoot.gameObject.SetActive(false);
        iconsRoot.gameObject.SetActive(true);
    }
}
