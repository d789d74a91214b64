/// <summary>
/// A UIPopupWindow with no behaviour of its own beyond its base.
/// </summary>
public class UIThanksForPurchasePopup : UIPopupWindow
{
}
