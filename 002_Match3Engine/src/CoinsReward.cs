/// <summary>
/// Coin reward: either ReceiveReward overload adds the stored amount to the GameController's coins
/// and ignores any reward data. The UI prefab and analytics name are both "coins", and the balance
/// is the current coin total.
/// </summary>
public class CoinsReward : BaseReward
{
	public CoinsReward(int amount) : base(amount)
	{
	}

	public override void ReceiveReward()
	{
		MonoSingleton<GameController>.Instance.AddRewardCoins(this._amount);
	}

	public override void ReceiveReward(RecieveRewardData rewardData)
	{
		MonoSingleton<GameController>.Instance.AddRewardCoins(this._amount);
	}

	public override string GetUIPrefabName()
	{
		return "coins";
	}

	public override string GetAnalyticsName()
	{
		return "coins";
	}

	public override int GetBalance()
	{
		return MonoSingleton<GameController>.Instance.GetCoins();
	}
}
