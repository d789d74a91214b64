/*
 * Abstract component for a scene object whose asset comes from a named bundle. The asset is either
 * a GameObject or a Sprite.
 */
using UnityEngine;
using System.IO;
using TMPro;

public abstract class BaseLocationAsset : MonoBehaviour
{
    public string bundleName;

    public enum LoadAssetType
    {
        GameObject,
        Sprite
    }
    
    public abstract bool NeedLoad();
    public abstract void PutObject(Object obj);
    public abstract string GetFullPath();
    public abstract LoadAssetType GetLoadAssetType();
    public abstract void ClearObject();

    public virtual string GetAssetName()
    {
        // Takes the full path's file name without its extension, so a path ending in
        // Trees/Oak.prefab gives Oak.
        return Path.GetFileNameWithoutExtension(GetFullPath());
    }
}
