/*
 * A location slot that instantiates a loaded prefab or object as a child of its own transform. It
 * reports that it needs a load only while it has no children. ClearObject destroys only the first
 * child.
 */
using System;
using UnityEngine;

public class LocationAsset : BaseLocationAsset
{    
    public string assetName;

    public LocationAsset()
    {
    }

    public void PutGameObject(GameObject prefab)
    {
        var obj = UnityEngine.Object.Instantiate(prefab, transform, false);
    }

    public override bool NeedLoad()
    {
        return transform.childCount == 0;
    }

    public override void PutObject(UnityEngine.Object obj)
    {
        UnityEngine.Object.Instantiate(obj, transform, false);
    }

    public override string GetFullPath()
    {
        // With assetName "loc1", this gives "Assets/Prefabs/Locations/loc1.prefab".
        return "Assets/Prefabs/Locations/" + assetName + ".prefab";
    }

    public override LoadAssetType GetLoadAssetType()
    {
        return LoadAssetType.GameObject;
    }

    public override void ClearObject()
    {
        if (transform.childCount > 0)
        {
            Transform child = transform.GetChild(0);
            // Unity destroys the object at the end of the frame, so childCount, and with it
            // NeedLoad, stays unchanged until then.
            UnityEngine.Object.Destroy(child.gameObject);
        }        
    }
}
