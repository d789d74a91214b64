/// <summary>
/// Receiving, with or without reward data, refills standard lives through GameController's
/// RefillHearts. The balance is the current standard lives count, and both the UI prefab and
/// analytics use the name lives_refill.
/// </summary>
public class LivesRefillReward : BaseReward
{
	public LivesRefillReward(int amount) : base(amount)
	{
	}

	public override void ReceiveReward()
	{
		MonoSingleton<GameController>.Instance.RefillHearts<StandardLives>();
	}

	public override string GetUIPrefabName()
	{
		return "lives_refill";
	}

	public override string GetAnalyticsName()
	{
		return "lives_refill";
	}

	public override void ReceiveReward(RecieveRewardData rewardData)
	{
		MonoSingleton<GameController>.Instance.RefillHearts<StandardLives>();
	}

	public override int GetBalance()
	{
		return MonoSingleton<GameController>.Instance.GetLivesAmount<StandardLives>();
	}
}
