/*
 * Base event part bound to one match-3 level by type and key. It registers the level's starting
 * value in game settings and can reset stored progress to level 1 when the event starts. After a
 * run of its own level, it shows the event popup. Progress is persisted in the save record's
 * progress field.
 */
using Match3Level;
using Assets.Scripts.Cutscene;
using UnityEngine;
using Match3Engine;

[System.Serializable]
public class LevelEventPart : EventPart
{
    public int Progress { get; set; }

    public AdditionalMatch3Data match3Data;
    
    public bool clearOnStart;

    public override void OnInit()
    {
        GameSettings gameSettings = ResourceManager.GetGameSettings();
        var level = gameSettings.GetMaxMatch3Level(match3Data.type, match3Data.key);
        // Zero means no maximum level is recorded yet for this type and key.
        if (level == 0)
        {
            gameSettings.AddMaxMatch3Level(match3Data.type, match3Data.key, match3Data.level);
        }
    }

    public override void StartEvent()
    {
        base.StartEvent();
        if (clearOnStart)
        {
            // Resets the player's stored level for this match-3 slot to 1.
            var config = GlobalStorageController.Instance.LocalStorage.CachedUserProgress.progressData.GetMatch3Data(match3Data.key, match3Data.type);
            config.level = 1;
        }        
    }

    public override void UpdateEvent()
    {
        base.UpdateEvent();
        Match3Engine.Match3Type type = LevelLoadController.Match3Type;
        string key = LevelLoadController.LevelKey;

        if (match3Data.key == key &&
            match3Data.type == type)
        {
            // A nonzero winning streak is treated as a win for the run just played.
            var win = MonoSingleton<GameController>.Instance.GetWinningStreakValue() != 0;
            UpdateFromLevel(win);
        }
        
    }

    /// <summary>
    /// Overrides may use win; this base version ignores it and shows the popup now or after running
    /// actions finish.
    /// </summary>
    protected virtual void UpdateFromLevel(bool win)
    {
        if (!ActionManager.Instance.IsRunning)
        {
            EventItem.ShowPopup();
        }
        else
        {
            ActionManager.AddOnFinishCallback(EventItem.ShowPopup);
        }
    }

    public override void Load(EventData.SEvent sEvent)
    {
        base.Load(sEvent);
        Progress = sEvent.progress;
    }

    public override void Save(EventData.SEvent sEvent)
    {
        sEvent.progress = Progress;
        base.Save(sEvent);
    }
}
