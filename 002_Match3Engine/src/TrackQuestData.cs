/*
 * Holds a quest task event. The constructor creates empty spent and balance maps and reads the
 * default match-3 level from GameController, which must exist.
 */
using Match3Engine;
using System.Collections.Generic;

public class TrackQuestData
{
	public string taskId;
	public string taskType;
	public string taskActionId;
	public Dictionary<int, int> currencySpent;
	public int levelId;
	public bool locationUnlocked;
	public Dictionary<int, int> currencyBalance;

	public TrackQuestData(){
        currencySpent = new Dictionary<int, int>();
        currencyBalance = new Dictionary<int, int>();
        levelId = GameController.Instance.GetMatch3Level(string.Empty, Match3Type.Default);
	} 
}
