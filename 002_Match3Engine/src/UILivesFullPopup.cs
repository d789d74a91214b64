/*
 * Popup shown when lives are full; all of its behavior comes from UIPopupWindow.
 */
using Business;

public class UILivesFullPopup : UIPopupWindow
{
}
