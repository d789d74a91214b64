/// <summary>
/// Grants an amount of one booster type through GameController, which also reports the current
/// count of that booster as the balance. Both ReceiveReward overloads add the same booster and
/// amount. The UI prefab name is the lowercased enum name, prefixed with "booster_" for special
/// offers, while the analytics name uses the AnalyticsConstants booster id.
/// </summary>
public class BoosterReward : BaseReward
{
	private BoosterType _boosterType;

	public BoosterReward(BoosterType boosterType, int amount) : base(amount)
	{
		this._boosterType = boosterType;
	}

	public override void ReceiveReward()
	{
		MonoSingleton<GameController>.Instance.AddBooster(this._boosterType, this._amount);
	}

	public override string GetUIPrefabName()
	{
		return this._boosterType.ToString().ToLower();
	}

	public override string GetUIPrefabNameSpecialOffers()
	{
		return "booster_" + this._boosterType.ToString().ToLower();
	}

	public BoosterType GetBoosterType()
	{
		return this._boosterType;
	}

	public override string GetAnalyticsName()
	{
		return string.Format("booster_{0}", AnalyticsConstants.GetBoosterId(this._boosterType));
	}

	public override void ReceiveReward(RecieveRewardData rewardData)
	{
		MonoSingleton<GameController>.Instance.AddBooster(this._boosterType, this._amount);
	}

	public override int GetBalance()
	{
		return MonoSingleton<GameController>.Instance.GetBoosterCount(this._boosterType);
	}
}
