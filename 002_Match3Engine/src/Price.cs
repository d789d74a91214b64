/*
 * Looks up the sprite of this price's currency type in the currency settings.
 */
using UnityEngine;

[System.Serializable]
public class Price
{
	public SoftCurrencyType currencyType;
	public int value;

	public Sprite GetIcon ()
	{
		return ResourceManager.GetCurrencySettings().availableCurrency.Find(x => x.type == currencyType).sprite.GetSource();
	}
}
