/*
 * Holds a rate-app event.
 */
using UnityEngine;
using Match3Engine;

public class TrackRateAppData
{
	public string screenSource;
	public string triggeredBy;
	public int levelId;
	public int stars;
	public int storeProceed;

	public TrackRateAppData (){}

    /// <summary>
    /// Sets screen source, trigger and the default match-3 level. Stars and storeProceed stay 0
    /// until set.
    /// </summary>
    public TrackRateAppData(string screenSource, string triggeredBy) {
		this.screenSource = screenSource;
		this.triggeredBy = triggeredBy;
        levelId = GameController.Instance.GetMatch3Level(string.Empty, Match3Type.Default);
    }
}
