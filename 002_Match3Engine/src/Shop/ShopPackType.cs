/*
 * Shop pack categories backed by int, with values 0 to 2.
 */
namespace Shop
{
    public enum ShopPackType : int
    {
        Animals,
        Buildings,
		Skins,
    }
}
