/*
 * Holds a balance snapshot. The constructor creates empty currency and booster maps and reads the
 * current default match-3 level, so GameController must already exist.
 */
using System.Collections.Generic;
using UnityEngine;
using Match3Engine;

public class TrackBalanceData
{
	public int levelId;
	public Dictionary<int, int> currency;
	public Dictionary<BoosterType, int> booster;
	public int totalFriendsCount;
    public bool isDepositor;

	public TrackBalanceData(){
		currency = new Dictionary<int, int>();
		booster = new Dictionary<BoosterType, int>();
        levelId = GameController.Instance.GetMatch3Level(string.Empty, Match3Type.Default);
	}
}
