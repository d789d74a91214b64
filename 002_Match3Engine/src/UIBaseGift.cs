/*
 * Base for gift views: an icon, a text label and the GiftNode being shown. Origin is virtual so
 * subclasses can react when it is assigned.
 */
using Gifts;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public abstract class UIBaseGift : MonoBehaviour
{
    public Image  icon;
    public TMP_Text text;

    #region VARIABLES
    [SerializeField] protected GiftNode origin;
    #endregion

    #region PROPERTIES
    public virtual GiftNode Origin { get { return origin; } set { origin = value; } }
    #endregion
}
