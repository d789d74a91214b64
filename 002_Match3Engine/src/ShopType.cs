/// <summary>
/// Builds localized shop-pack texts by appending .Name, .UnavailableName or .Description to the
/// pack type, then looking the key up with "Shop" passed as the second argument.
/// </summary>
public class ShopType {

    public Shop.ShopPackType shopType;

    public string LocalizedShopTypeName
    {
        get { return Language.Get($"{shopType}.Name", "Shop"); }
    }

    public string UnavailableShopTypeName 
    {
        get { return Language.Get($"{shopType}.UnavailableName", "Shop"); }
    }

    public string LocalizedShopTypeDescription
    {
        get { return Language.Get($"{shopType}.Description", "Shop"); }
    }
}
