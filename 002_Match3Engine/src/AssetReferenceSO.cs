using UnityEngine;

//use this ScriptableObject to attach non ui unity asset to scripts that stored inside bundles
public class AssetReferenceSO : ScriptableObject
{
    /// <summary>
    /// Holds a direct reference to an asset stored in bundles; BaseAssetReference reads it by asset
    /// name when no bundle name is given.
    /// </summary>
    public Object asset;
}
