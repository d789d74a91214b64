/*
 * Reward item on the level-complete screen that hides a zero amount and resizes itself per
 * currency type.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICompleteLevelCurrencyItem : UICurrencyItem
{
	#region Unity

	public Vector2 coinRewardSize;
	public Vector2 clockRewardSize;
	public Vector3 coinImagePosition;
	public Vector3 coinTextPosition;

	#endregion
	
	/// <summary>
	/// Only the exact string 0 hides the text; SetType re-enables it, so calling SetType after
	/// SetText with 0 shows the text again.
	/// </summary>
	public override void SetText(string textValue)
	{
		if (textValue == "0")
		{
			text.enabled = false;
		}
		else
		{
			base.SetText(textValue);
		}
	}
	
	public override void SetType(SoftCurrencyType type)
	{
		base.SetType(type);

		// Without myTransform sizing is skipped; currency types other than unlimited lives and
		// coins keep their current size.
		if (myTransform != null)
		{
			if (type == SoftCurrencyType.UnlimitedLives)
			{
				myTransform.sizeDelta = clockRewardSize;
				currencyImage.rectTransform.sizeDelta = clockRewardSize;
			}
			else if (type == SoftCurrencyType.Coins)
			{
				myTransform.sizeDelta = coinRewardSize;
				currencyImage.rectTransform.sizeDelta = coinRewardSize;

				currencyImage.rectTransform.localPosition = coinImagePosition;
				text.rectTransform.localPosition = coinTextPosition;
			}
		}

		if (!text.enabled)
		{
			text.enabled = true;
		}
	}
}
