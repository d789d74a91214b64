/*
 * Holds a coins event.
 */
using UnityEngine;
using Match3Engine;

public class TrackCoinsData
{
    public string sourceId;
    public string levelSourceTypeId;
    public string category;
    public int levelId;
    public int coinsBalance;

    public TrackCoinsData() {}

    /// <summary>
    /// Also records the current coin balance and default match-3 level from
    /// GameController.Instance, so this overload needs the controller. The empty constructor reads
    /// nothing.
    /// </summary>
    public TrackCoinsData(string sourceId, string category, string levelSourceTypeId) {
        this.sourceId = sourceId;
        this.category = category;
        this.levelSourceTypeId = levelSourceTypeId;
        coinsBalance = GameController.Instance.GetCoins();
        levelId = GameController.Instance.GetMatch3Level(string.Empty, Match3Type.Default);
    }
}
