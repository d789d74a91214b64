/*
 * Plain container for reward event fields, all left at defaults.
 */
using UnityEngine;

public class RewardParams {
	public int levelId;
	public string rewardId;
	public string category;
	public string sourceTypeId;
	public string levelSourceTypeId;
	public int amount;
	public RewardParams(){}
}
