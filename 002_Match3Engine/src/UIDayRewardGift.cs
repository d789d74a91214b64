/*
 * Day reward view that writes "x" plus the gift's Value whenever Origin is set, for example "x5".
 */
using Gifts;
using UnityEngine;
using UnityEngine.UI;

public class UIDayRewardGift : UIBaseGift
{
    public override GiftNode Origin
    {
        get => origin;
        
        set
        {
            origin = value;
            text.text = "x" + origin.Value;
        }
    }
}
