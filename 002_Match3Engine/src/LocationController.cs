/*
 * Keeps one Building per name from the buildings settings, built in the constructor, and hands
 * building changes to them by name. Loading goes through LocationBundlesController. When loading
 * starts, the scene loading screen switches to location mode. When it ends, each
 * BuildingGameObject found in the scene is attached to its Building, OnLocationAssetsLoad handlers
 * run, and the loading screen closes. Cloud objects register here and are switched per location
 * index.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The village's buildings, made from the buildings settings when the game starts, and the
/// loading of the location art. Once the location is loaded, each building takes the scene
/// object of its name.
/// </summary>
public class LocationController
{
    private readonly Dictionary<string, Building> _buildings = new Dictionary<string, Building>();
    private readonly List<LocationClouds> _locationClouds = new List<LocationClouds>();
    private readonly LocationBundlesController _bundlesController = new LocationBundlesController();

    public LocationController()
    {
        // Missing settings leave the dictionary empty, so every later lookup returns null.
        BuildingSettingsSpace.BuildingsSettings settings = MonoSingleton<AssetBundlesLoader>.Instance.GetBuildingSettings(null, GameConstants.PATH_TO_BUILDING_SETTINGS);
        if (settings == null)
        {
            Debug.LogError("Buildings settings not found");
            return;
        }

        foreach (var data in settings.building)
        {
            // Entries with no name are skipped, and for a repeated name the first entry wins.
            if (!string.IsNullOrEmpty(data.name) && !_buildings.ContainsKey(data.name))
            {
                _buildings.Add(data.name, new Building(data));
            }
        }
    }

    #region Buildings

    public Dictionary<string, Building> GetBuildings()
    {
        // The live dictionary, so changes made through it affect every lookup here.
        return _buildings;
    }

    /// <summary>
    /// Null for a name the village does not have.
    /// </summary>
    public Building GetBuildingByName(string name)
    {
        Building building;
        if (name != null && _buildings.TryGetValue(name, out building))
        {
            return building;
        }
        return null;
    }

    /// <summary>
    /// Moves the building to the given skin and takes it as built.
    /// </summary>
    public void ProgressBuilding(string name, string skinName)
    {
        Building building = GetBuildingByName(name);
        if (building == null)
        {
            Debug.LogErrorFormat("ProgressBuilding: no building {0}", name);
            return;
        }

        // The skin is set before Build, so Build runs with the new skin.
        building.CurrentSkin = skinName;
        building.Build();
    }

    public void ProgressLastSkinBuilding(string name)
    {
        Building building = GetBuildingByName(name);
        if (building == null)
        {
            Debug.LogErrorFormat("ProgressLastSkinBuilding: no building {0}", name);
            return;
        }

        // GetLastProgressSkin picks the skin; ProgressBuilding then looks the building up again
        // and builds it.
        ProgressBuilding(name, building.GetLastProgressSkin());
    }

    /// <summary>
    /// Shows one construction stage of the building's scene object.
    /// </summary>
    public void ProgressCraftStage(string name, string craftStage)
    {
        Building building = GetBuildingByName(name);
        // Does nothing, and logs nothing, until the building has its scene object, which
        // AttachBuildingObjects gives it after the location assets load.
        if (building != null && building.Object != null)
        {
            building.Object.UpdateCraft(craftStage);
        }
    }

    private void AttachBuildingObjects()
    {
        // FindObjectsOfType returns only active objects, so a building whose object is inactive at
        // load time gets no object here.
        foreach (var buildingObject in Object.FindObjectsOfType<BuildingGameObject>())
        {
            Building building = GetBuildingByName(buildingObject.buildingName);
            if (building == null)
            {
                Debug.LogErrorFormat("Building object {0} has no settings", buildingObject.buildingName);
                continue;
            }

            building.AttachGameObject(buildingObject);
        }
    }

    #endregion

    #region Location assets

    /// <summary>
    /// Both overloads hand the same start and finish callbacks to the bundles controller; one also
    /// passes a location index.
    /// </summary>
    public void LoadLocationAssets()
    {
        _bundlesController.LoadAssetsToScene(OnAssetsStartLoad, OnAssetsLoaded);
    }

    public void LoadLocationAssets(int locationIndex)
    {
        _bundlesController.LoadAssetsToScene(OnAssetsStartLoad, OnAssetsLoaded, locationIndex);
    }

    public float GetLoadingProgressValue()
    {
        return _bundlesController.GetProgressValue();
    }

    public string GetLoadingProgressString()
    {
        return _bundlesController.GetProgressString();
    }

    private void OnAssetsStartLoad()
    {
        var loadingScreen = MonoSingleton<UIMainController>.Instance.GetWindow<UISceneLoadingScreen>("SceneLoadingScreen");
        if (loadingScreen != null)
        {
            loadingScreen.ChangeLoadingMode(UISceneLoadingScreen.LoadingMode.Locations);
        }
    }

    private void OnAssetsLoaded(bool success)
    {
        // Objects are attached first, so OnLocationAssetsLoad handlers already find each
        // building's scene object.
        AttachBuildingObjects();
        EventHelper.SafeCall(MonoSingleton<GameController>.Instance.OnLocationAssetsLoad);
        // SceneLoader closes the loading screen only for Match3Scene; the village's closes once its art is placed.
        MonoSingleton<SceneLoader>.Instance.SceneLoadingScreen.CloseWindow();
    }

    #endregion

    #region Clouds

    public void AddLocationClouds(LocationClouds clouds)
    {
        // Adding the same clouds twice has no effect.
        if (!_locationClouds.Contains(clouds))
        {
            _locationClouds.Add(clouds);
        }
    }

    public void ChangeLocationClouds(int locationIndex, bool activate)
    {
        // Destroyed cloud objects are dropped first, so the loop never touches a destroyed object.
        _locationClouds.RemoveAll(x => x == null);

        foreach (var clouds in _locationClouds)
        {
            // Every registered clouds object with this index is switched, not just the first.
            if (clouds.LocationIndex == locationIndex)
            {
                clouds.SetLocationCloudsActive(activate);
            }
        }
    }

    #endregion
}
