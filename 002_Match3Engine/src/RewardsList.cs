/*
 * Builds rewards from a JSON array, each entry's id choosing the reward type and its amount the
 * quantity, then grants them in list order or reads the first coins reward.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class RewardsList
{
	public List<BaseReward> Rewards;

	public RewardsList(SimpleJSON.JSONArray rewardsJSON)
	{
		Rewards = new List<BaseReward>();
		for (int i = 0; i < rewardsJSON.Count; i++)
		{
			RewardType type = RewardType.RandomCoins;
			// Case-insensitive; an unknown id or a non-numeric amount throws.
			type = (RewardType)Enum.Parse(typeof(RewardType), rewardsJSON[i]["id"], true);
			int amount = int.Parse(rewardsJSON[i]["amount"]);
			BaseReward rewardByType = BaseReward.CreateRewardByType(type, amount);
			Rewards.Add(rewardByType);
		}
	}

	public void ReceiveAllRewards()
	{
		Rewards.ForEach(delegate(BaseReward x)
		{
			x.ReceiveReward();
		});
	}

	/// <summary>
	/// A no-argument call binds to the parameterless overload, so this runs only with an explicit
	/// source and skips UI refresh.
	/// </summary>
	public void ReceiveAllRewards(RewardSourceType type = RewardSourceType.Default)
	{
		Rewards.ForEach(delegate(BaseReward x)
		{
			x.ReceiveReward(new RecieveRewardData
			{
				dontRefreshUI = true,
				type = type
			});
		});
	}

	public CoinsReward GetCoinsReward()
	{
		return Rewards.FirstOrDefault((BaseReward x) => x is CoinsReward) as CoinsReward;
	}

	public int GetCoinsRewardValue()
	{
		CoinsReward coinsReward = GetCoinsReward();
		// Gives 0 when no coins reward exists.
		return coinsReward?.GetAmount() ?? 0;
	}
}
