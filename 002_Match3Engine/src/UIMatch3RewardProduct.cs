/*
 * After the base setter runs, it labels the count as "+N" and shows the label only for counts
 * above 1: a count of 1 hides it, and 3 shows "+3". Nothing happens when there is no text.
 */
using UnityEngine;

public class UIMatch3RewardProduct : UIBaseProduct
{
    public override Products.BaseProduct Origin
    {
        get
        {
            return base.Origin;
        }
        set
        {
            base.Origin = value;
            if (text != null)
            {
                text.gameObject.SetActive(origin.Count > 1);
                text.text = '+' + origin.Count.ToString();
            }
        }
    }
}
