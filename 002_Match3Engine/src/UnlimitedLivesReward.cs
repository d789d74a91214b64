/*
 * Grants timed unlimited lives through GameController using the reward's amount, reports their
 * remaining time as the balance, and formats a seconds count as whole hours or, under an hour,
 * minutes.
 */
using System;

public class UnlimitedLivesReward : BaseReward
{
  public UnlimitedLivesReward(int amount) : base(amount)
  {
  }

  public override void ReceiveReward() => GameController.Instance.UseInfinityLives<StandardLives>(this.GetAmount());

  public override string GetUIPrefabName() => "unlimitedlives";

  public static string GetLeftTime(int amount)
  {
    string leftTime = string.Empty;
    // A negative amount returns the empty string.
    if (amount >= 0)
    {
      TimeSpan timeSpan = new TimeSpan(0, 0, amount);
      // Hours are truncated: 5400 seconds gives 1 hour, while 3000 seconds gives 0, so the minutes
      // branch shows 50.
      int hours = (int) timeSpan.TotalHours;
      if (hours != 0)
      {
        string format = Language.Get("TimerFormat.OnlyHours", "Common");
        leftTime = string.Format(format, hours);
      }
      else
      {
        string format = Language.Get("TimerFormat.OnlyMinutes", "Common");
        leftTime = string.Format(format, timeSpan.Minutes);
      }
    }
    return leftTime;
  }

  public override string GetAnalyticsName() => "infinite_lives";

  public override void ReceiveReward(RecieveRewardData rewardData) => GameController.Instance.UseInfinityLives<StandardLives>(this.GetAmount());

  public override int GetBalance() => GameController.Instance.GetInfinityLivesTimeLeft<StandardLives>();
}
