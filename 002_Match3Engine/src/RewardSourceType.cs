/// <summary>
/// Where a received reward comes from.
/// </summary>
public enum RewardSourceType
{
    Default,
    Purchase
}
