/*
 * Reward icon whose text shows the count as soon as Origin is set, e.g. Count 3 shows "x3". The
 * text field must be assigned.
 */
using UnityEngine;

public class UIAdsRewardProduct : UIBaseProduct
{
    public override Products.BaseProduct Origin
    {
        get
        {
            return origin;
        }
        set
        {
            origin = value;
            text.text = "x" + origin.Count;
        }
    }
}
