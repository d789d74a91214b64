/// <summary>
/// Special offer contract: availability by location, priority, rewards, localized old and new
/// prices, percent, a one-time flag, and expiry details for timed offers.
/// </summary>
public interface ISpecialOffer
{
    bool IsAvailableOnLocation(SpecialOfferLocation location);

    void Use();

    int Priority { get; }

    string GetLocalizedOldPriceText();

    string GetLocalizedNewPriceText();

    RewardsList RewardsList { get; }

    SpecialOfferLocation LocationFlags { get; }

    bool OneTimePurchase { get; }
    
    string Id { get; }

    int Percent { get; }

    bool IsTimedOffer();

    bool Expired { get; }

    int GetSecondsLeft();
}
