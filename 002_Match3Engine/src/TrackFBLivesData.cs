/*
 * Holds a lives event. The constructor creates an empty currency map and reads the current default
 * match-3 level from GameController.
 */
using System.Collections.Generic;
using UnityEngine;
using Match3Engine;

public class TrackFBLivesData
{
	public int levelId;
	public Dictionary<int, int> currency;
    public bool isDepositor;
    public int selectedFriendsCount;
    public int totalFriendsCount;

    public TrackFBLivesData(){
		currency = new Dictionary<int, int>();
        levelId = GameController.Instance.GetMatch3Level(string.Empty, Match3Type.Default);
	}
}
