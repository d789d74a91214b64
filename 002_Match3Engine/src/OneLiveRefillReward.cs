/// <summary>
/// Adds GetAmount() standard lives through GameController, the same way for both ReceiveReward
/// overloads; the balance is the current standard lives count. The UI prefab is oneliverefill, and
/// analytics reports it as life.
/// </summary>
public class OneLiveRefillReward : BaseReward
{
	public OneLiveRefillReward(int amount) : base(amount)
	{
	}

	public override string GetUIPrefabName()
	{
		return "oneliverefill";
	}

	public override void ReceiveReward()
	{
		MonoSingleton<GameController>.Instance.AddHearts<StandardLives>(this.GetAmount());
	}

	public override string GetAnalyticsName()
	{
		return "life";
	}

	public override void ReceiveReward(RecieveRewardData rewardData)
	{
		MonoSingleton<GameController>.Instance.AddHearts<StandardLives>(this.GetAmount());
	}

	public override int GetBalance()
	{
		return MonoSingleton<GameController>.Instance.GetLivesAmount<StandardLives>();
	}
}
