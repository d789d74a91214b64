/*
 * Holds the fields of one ad analytics event. The constructor fills the player-state fields
 * (depositor flag, current level, lives and coins balances) from the controller singletons, and
 * callers set the ad-specific fields afterwards.
 */
using Assets.Scripts.Core;

public class AdParams
{
	public string target;
	public int end;
	public string rewardType;
	public int rewardAmount;
	public string sourceTypeId;
	public bool isDepositor;
	public int levelId;
	public int livesBalance;
	public int coinsBalance;

	public AdParams()
	{
		isDepositor = MonoSingleton<StorageController>.Instance.IAPHistory.IsDepositor();
		levelId = MonoSingleton<GameController>.Instance.GetMatch3Level(string.Empty, Match3Engine.Match3Type.Default);
		livesBalance = MonoSingleton<GameController>.Instance.GetLivesAmount<StandardLives>();
		coinsBalance = MonoSingleton<StorageController>.Instance.Progress.Coins;
	}
}
