using Assets.Scripts.Core;

/// <summary>
/// Unlocks achievements once: a reported one is kept in ProgressData.CompletedAchievements, so it
/// is not reported again. No achievement of the game's data is tied to levels or boosters, so
/// those notices unlock nothing.
/// </summary>
public class Achievements : MonoSingleton<Achievements>
{
    public void TryReportAchievement(SocialServices.AchievementIds id)
    {
        var progress = MonoSingleton<StorageController>.Instance.Progress;
        if (progress.CompletedAchievements.Exists(x => x.id == id && x.value))
        {
            return;
        }

        SocialServices.ReportAchievement(id, success =>
        {
            if (success)
            {
                progress.CompletedAchievements.Add(new ProgressData.AchievementData { id = id, value = true });
            }
        });
    }

    public void LevelComleted(int level)
    {
    }

    public void BoosterUnlocked(BoosterType boosterType)
    {
    }

    public void TrackUseBooster(BoosterType boosterType)
    {
    }
}
