using SimpleJSON;

/// <summary>
/// Offer paid with coins; a price of 0 makes it a free gift.
/// </summary>
public class GameSpecialOffer : SpecialOffer
{
	public int Price { get; private set; }

	protected override void InitByJSON(JSONNode json)
	{
		base.InitByJSON(json);
		Price = json["price"].AsInt;
	}

	// No earlier price is known for coins, so the old price is empty and the popup hides it.
	public override string GetLocalizedOldPriceText()
	{
		return string.Empty;
	}

	public override string GetLocalizedNewPriceText()
	{
		return Price.ToString();
	}

	public override void Use()
	{
		if (MonoSingleton<GameController>.Instance.TrySpendCoins(Price))
		{
			RewardsList.ReceiveAllRewards();
		}
	}
}
