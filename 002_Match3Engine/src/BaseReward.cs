/*
 * Base for rewards that hold an amount and define how they are granted, shown and reported. A
 * static factory maps a reward type to a concrete reward, and virtual hooks give defaults that
 * subclasses may override.
 */
using System.Xml;
using UnityEngine;
using Match3Engine;

public abstract class BaseReward
{
	protected int _amount;

	public abstract void ReceiveReward();
    public abstract void ReceiveReward(RecieveRewardData rewardData);
    public abstract string GetUIPrefabName();
	public abstract string GetAnalyticsName();
	public abstract int GetBalance();

	/// <summary>
	/// Chains to the one-argument constructor, so the amount starts at 0.
	/// </summary>
	public BaseReward() : this (0)
	{
	}

	public BaseReward(int amount)
	{
		_amount = amount;
	}

	public int GetAmount(){
		return _amount;
	}

	/// <summary>
	/// The four booster types share one reward class, each with its own booster. Any type not
	/// listed falls back to a coins reward of the same amount.
	/// </summary>
	public static BaseReward CreateRewardByType(RewardType rewardType, int amount){
		switch (rewardType) {
		case RewardType.Coins:
			return new CoinsReward (amount);
		case RewardType.BoosterHammer:
			return new BoosterReward (BoosterType.Hammer, amount);	
		case RewardType.BoosterTwoBombs:
			return new BoosterReward (BoosterType.TwoBombs, amount);	
		case RewardType.BoosterLightning:
			return new BoosterReward (BoosterType.Lightning, amount);	
		case RewardType.BoosterDynamiteAndLightning:
			return new BoosterReward (BoosterType.DynamiteAndLightning, amount);	
		case RewardType.LivesRefill:
			return new LivesRefillReward (amount);
		case RewardType.OneLiveRefill:
			return new OneLiveRefillReward (amount);	
		case RewardType.RandomCoins:
			return new RandomCoinsReward (amount);
		case RewardType.UnlimitedLives:
			return new UnlimitedLivesReward(amount);
		default:
			return new CoinsReward (amount);				
		}
	}

	public virtual string GetUIPrefabNameSpecialOffers()
	{
		return GetUIPrefabName();
	}

	/// <summary>
	/// Amounts of 1 or less show no number: 0 or 1 gives an empty string, and 5 gives "5".
	/// </summary>
	public virtual string GetUIText()
	{
		return _amount <= 1 ? string.Empty : _amount.ToString();
	}

	/// <summary>
	/// By default no extra parameters are read from the subtree, and reading counts as a success.
	/// </summary>
	public virtual bool ReadAdditionalParamsFromXml(XmlReader subtree) {
		return true;
	}
	public virtual bool IsReceivableFromDCh() {
		return true;
	}
}
