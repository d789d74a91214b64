/*
 * Base for tasks that work on one location bundle together with the LocationAssetManager parts
 * that name it. The controller adds parts one at a time, and subclasses read the shared
 * _locationAssets list.
 */
using System.Collections.Generic;

public abstract class BaseLocationBundleAssetTask : BaseBundleAssetTask
{
    protected List<LocationAssetManager.LocationPart> _locationAssets = new List<LocationAssetManager.LocationPart>();

    public BaseLocationBundleAssetTask(string bundleName) : base(bundleName)
    {
        
    }

    public void AddLocationAsset(LocationAssetManager.LocationPart locationAsset)
    {
        _locationAssets.Add(locationAsset);
    }

    public void AddLocationAssets(List<LocationAssetManager.LocationPart> locationAssets)
    {
        // This replaces the list instead of appending to it. Parts added earlier are dropped, and
        // from then on the task holds the caller's own list object.
        _locationAssets = locationAssets;
    }

}
