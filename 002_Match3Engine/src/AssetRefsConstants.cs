/// <summary>
/// Holds a single string constant whose value is "AssetReferences".
/// </summary>
public static class AssetRefsConstants
{
    public const string ASSET_REFERENCES = "AssetReferences";
}
