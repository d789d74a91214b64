/*
 * Holds a location event.
 */
using UnityEngine;
using Match3Engine;

public class TrackLocationData
{
	public string locationId;
	public string actionId;
	public int levelId;

	public TrackLocationData(){}

	/// <summary>
	/// Also reads the default match-3 level from GameController. The empty constructor leaves
	/// levelId at 0.
	/// </summary>
	public TrackLocationData(string locationId,string actionId){
		this.locationId = locationId;
		this.actionId = actionId;
        this.levelId = GameController.Instance.GetMatch3Level(string.Empty, Match3Type.Default);
	}
}
