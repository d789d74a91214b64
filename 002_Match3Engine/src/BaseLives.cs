/*
 * Defines the shared contract for a lives system: a lives count, a recovery timer, a cap, a popup
 * and sprite for the UI, and save/load. Subclasses implement those members. Infinite lives are
 * tracked by an absolute finish time, and their add/update hooks do nothing unless a subclass
 * overrides them.
 */
using UnityEngine;

public abstract class BaseLives
{
    public abstract int LivesAmount { get; }
    public abstract int LivesRecoveryTimeLeft { get; }
    public abstract int LivesRecoveryTime { get; }
    public abstract int MaxLivesLimit { get; }
    public abstract string AnalyticsName { get; }
    public abstract bool IsLivesLimitReached { get; }

    protected int lives = 0;
    /// <summary>
    /// Absolute finish time, in the same units that DateTimeUtils.GetCurrentTime returns, since
    /// InfiniteLivesTimeLeft subtracts one from the other.
    /// </summary>
    protected int infiniteLivesFinishTime = 0;
    protected bool isInfiniteLivesActive = false;

    public abstract void AddLives(int value);
    public abstract void RemoveLife();
    public abstract void RefillLives();
    public abstract void UpdateLives();

    public abstract UIPopupWindow GetMoreLivesPopup();
    public abstract Sprite GetLoseLifeSprite();

    public abstract void Save();
    public abstract void Load();

    public virtual int InfiniteLivesFinishTime
    {
        get { return infiniteLivesFinishTime; }
    }

    public virtual int InfiniteLivesTimeLeft
    {
        get
        {
            // This goes negative once the finish time has passed. For example, a finish time of
            // 1000 and a current time of 1200 gives -200, so callers should check for values <= 0.
            return (infiniteLivesFinishTime - DateTimeUtils.GetCurrentTime());
        }
    }

    public virtual string InfinityAnalyticsName
    {
        get
        {
            return string.Empty;
        }
    }

    public virtual bool IsInfiniteLivesActive
    {
        get { return isInfiniteLivesActive; }
        set { isInfiniteLivesActive = value; }
    }

    /// <summary>
    /// The default implementation ignores the value; a subclass that supports infinite lives has to
    /// override this hook and UpdateInfiniteLives.
    /// </summary>
    public virtual void AddInfiniteLives(int value)
    {
    }

    public virtual void UpdateInfiniteLives()
    {
    }
}
