/*
 * Declares a popup window type that adds no members to UIPopupWindow.
 */
using Match3Engine;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UISpecialEventInfoPopup : UIPopupWindow
{
}
