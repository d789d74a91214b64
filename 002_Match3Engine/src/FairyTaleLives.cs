/*
 * Keeps the fairy-tale event's own life counter, separate from the regular one. Lives refill to
 * the maximum once the recovery time has passed since the count hit zero. Save and Load copy the
 * count and the fail time to and from fields on the event item, so the event's own save data
 * carries them.
 */
using FairyTale;
using UnityEngine;

public class FairyTaleLives : BaseLives
{
    private int m_LastFailTime;
    private const string artId = "FairyTaleLives";
    private FairyTaleEventItem eventItem;

    public FairyTaleLives()
    {
        // If no event is found, the unit removes itself from the collection and skips Load, so
        // lives and the fail time stay at their defaults.
        eventItem = MonoSingleton<GameController>.Instance.EventController.GetEvent<FairyTaleEventItem>();
        // something wrong happens, event controller null or something. 
        // remove this unit and block code further from running
        if (eventItem == null)
        {
            MonoSingleton<GameController>.Instance.RemoveLivesFromCollection<FairyTaleLives>();
            return;
        }
        
        // so, eventItem, at this point is not null
        Load();
    }

    #region Properties of BaseLives

    public override string AnalyticsName => string.Empty;
    
    public override int LivesRecoveryTimeLeft
    {
        get
        {
            // Uses local time. For example, with a recovery time of 1800, a fail at 1000 and the
            // current time 1600, this gives 1800 - 600 = 1200. From 2800 on it is clamped to 0.
            var val = LivesRecoveryTime - (DateTimeUtils.GetCurrentTime() - m_LastFailTime);
            return Mathf.Max(val, 0);
        }
    }

    public override bool IsLivesLimitReached => lives >= MaxLivesLimit;

    public override int LivesAmount => lives;

    public override int LivesRecoveryTime => eventItem.RefillLivesTime;

    public override int MaxLivesLimit => eventItem.MaxLives;

    #endregion
    
    public override void AddLives(int value)
    {
        // The clamp holds the count between 0 and the maximum. For example, with a maximum of 5, 4
        // lives plus 3 gives 5. Nothing is added once the maximum is reached.
        if (lives < MaxLivesLimit)
        {
            lives = Mathf.Clamp(lives + value, 0, MaxLivesLimit);
        }

        Save();
    }
    
    public override void RemoveLife()
    {
        if (lives > 0)
            lives--;
        // The fail time is stamped only when the last life goes, so recovery is counted from the
        // moment the count empties.
        if(lives == 0)
            m_LastFailTime = DateTimeUtils.GetCurrentTime();
        Save();
    }

    public override void UpdateLives()
    {
        if (lives == 0)
        {
            int currentTime;
            // The check uses server time and refills only after strictly more than the recovery
            // time has passed.
            GameServer.Instance.GetReliableServerTime(out currentTime);
            var timeSinceLastLoose = currentTime - m_LastFailTime;
            if (timeSinceLastLoose > LivesRecoveryTime)
            {
                RefillLives();
            }
        }
    }
    
    public override void RefillLives()
    {
        lives = MaxLivesLimit;
        Save();
    }
    public override void Save()
    {
        eventItem.lives = lives;
        eventItem.lastFailTime = m_LastFailTime;
    }

    public override void Load()
    {
        lives = eventItem.lives;
        m_LastFailTime = eventItem.lastFailTime;
    }

    public override UIPopupWindow GetMoreLivesPopup()
    {
        var popup = MonoSingleton<UIMainController>.Instance.GetWindow(eventItem.livesPopupId) as UISpecialEventPopup;
        popup.Init(eventItem);
        return popup;
    }

    public override Sprite GetLoseLifeSprite()
    {
        var livesArtDatabase = MonoSingleton<AssetBundlesLoader>.Instance.GetLivesArtDatabase(null, "LivesArtDatabase");
        if (livesArtDatabase != null)
        {
            var sprite = livesArtDatabase.GetLoseLifeSprite(artId);
            if (sprite != null)
                return sprite;
        }
        return null;
    }
}
