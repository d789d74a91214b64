/*
 * Asset that lists soft currencies with their sprites and start values, looked up by type.
 */
using System.Collections.Generic;

using UnityEngine;

[CreateAssetMenu(menuName = "Currency/Create Settings")]
public class CurrencySettings : ScriptableObject
{
    [System.Serializable]
	public struct CurrencySettingsItem
	{
		public SoftCurrencyType type;
		public AssetBundleSprite sprite;
		public int startValue;
	}

	public List<CurrencySettingsItem> availableCurrency = new List<CurrencySettingsItem>();
	public List<CurrencySettingsItem> additionalCurrency = new List<CurrencySettingsItem>();

    public CurrencySettingsItem Find(SoftCurrencyType type)
    {
        // List.Find on a list of structs returns a default item, with startValue 0, when no entry
        // has the type.
        return availableCurrency.Find(x => x.type == type);
    }

    public Sprite FindSprite(SoftCurrencyType type)
    {
        // FindSprite searches additionalCurrency, not availableCurrency.
        return additionalCurrency.Find(x => x.type == type).sprite.GetSource();
    }
}
