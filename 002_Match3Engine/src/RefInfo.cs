/// <summary>
/// Where an asset is found: an asset in a bundle, or with no bundle name an AssetReferenceSO of
/// that name in Resources.
/// </summary>
[System.Serializable]
public struct RefInfo
{
    public string bundleName;

    public string assetName;
}
