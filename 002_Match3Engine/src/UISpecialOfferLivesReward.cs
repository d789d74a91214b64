/// <summary>
/// Lives reward whose amount text shows UnlimitedLivesReward.GetLeftTime(amount) instead of a
/// number.
/// </summary>
public class UISpecialOfferLivesReward : UISpecialOfferReward
{
    public override void SetAmount(int amount)
    {
        UpdateTimerText(amount);
    }
    
    private void UpdateTimerText(int amount)
    {
        _rewardTextElement.text = UnlimitedLivesReward.GetLeftTime(amount);
    }
}
