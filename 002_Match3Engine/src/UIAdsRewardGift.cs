/*
 * Shows a reward product's count as text prefixed with x, such as x3.
 */
using Products;
using UnityEngine;

public class UIAdsRewardGift : UIBaseProduct
{
    #region Properties

	public override BaseProduct Origin
	{
		get => origin;
		set 
		{
			origin = value;
			text.text = "x" + origin.Count;
		}
	}

	#endregion
}
