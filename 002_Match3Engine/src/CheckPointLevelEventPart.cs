/*
 * Rolls match-3 progress back to a checkpoint when a level is lost. It does the same on load after
 * a return from a match-3 session whose key matches this event's data.
 */
using UnityEngine;

[System.Serializable]
public class CheckPointLevelEventPart : LevelEventPart
{
    public int[] checkPoints;

    protected override void UpdateFromLevel(bool win)
    {
        if (!win)
            TryReturnToCheckPoint();
        
        base.UpdateFromLevel(win);
    }

    public bool TryReturnToCheckPoint()
    {
        AdditionalMatch3Data data = GlobalStorageController.Instance.LocalStorage.CachedUserProgress.progressData.GetMatch3Data(match3Data.key,
            match3Data.type);

        // Scanning from the end picks the last checkpoint not above the stored level. With
        // {5,10,15} and level 12, 15 is skipped and the level becomes 10. Below every checkpoint
        // it returns false and leaves the level as it is.
        for (int i = checkPoints.Length - 1; i >= 0; i--)
        {
            int point = checkPoints[i];

            if (data.level >= point)
            {
                data.level = point;

                return true;
            }
        }

        return false;
    }

    public override void Load(EventData.SEvent sEvent)
    {
        base.Load(sEvent);
        
        if (MonoSingleton<GameController>.Instance.wasLoadedFromMatch3 && match3Data.key.Equals(GlobalStorageController.Instance.LocalStorage.CachedUserProgress.progressData.mk))
            TryReturnToCheckPoint();
    }
}
