/// <summary>
/// Where a rewarded ad is played. AdvertisementSettings and the saved cooldowns list one entry per
/// value, in this order.
/// </summary>
public enum PlayType
{
    OnScene,
    OnGetMoreLives,
    OnTryAgainLevel,
    OnOutOfMoves,
    OnQuest
}
