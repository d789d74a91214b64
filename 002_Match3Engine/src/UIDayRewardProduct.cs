/*
 * Setting Origin writes "x" plus the count to the label, so a count of 5 shows "x5". It bypasses
 * the base setter.
 */
using UnityEngine;

public class UIDayRewardProduct : UIBaseProduct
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
