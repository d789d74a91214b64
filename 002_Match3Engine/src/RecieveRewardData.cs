/// <summary>
/// How a reward is received: from which source, and whether the UI is refreshed for it.
/// </summary>
public class RecieveRewardData
{
	public RewardSourceType type;

	public bool dontRefreshUI;
}
