/// <summary>
/// Contract for an analytics back end, with one method per tracked action. Most methods take a
/// single tracking data object, and the Disable and LogEnabled flags are inherited from
/// IAnalyticsEnable.
/// </summary>
public interface IAnalyticsSystem : IAnalyticsEnable
{
    void AppOpen();
    void SetPushToken(string token);
    void SetUserID(string userID);
    void TutorialSequence(int tutorialStepID, string dialogAction);
    /// <summary>
    /// Purchase takes a raw amount, a currency string and store ids instead of a data object,
    /// unlike BuyIAP below.
    /// </summary>
    void Purchase(float amount, string currency, string productId, string transactionId);
    void BuyIAP(TrackBuyIAPData data);
    void Quest(TrackQuestData data);
    void Location(TrackLocationData data);
    void ConnectToFacebook(int levelID);
    void DisconnectFacebook(int levelId);
    void RateApp(TrackRateAppData data);
    void Share(TrackShareData data);
    void Invite(TrackInviteData data);
    void CoinsSpent(int coinsSpent, TrackCoinsData data);
    void CoinsReceived(int coinsReceived, TrackCoinsData data);
    /// <summary>
    /// LevelAttempts and LevelSetup take the same TrackLevelData type.
    /// </summary>
    void LevelAttempts(TrackLevelData data);
    void LevelSetup(TrackLevelData data);
    void Unsync(TrackUnsyncData data);
    /// <summary>
    /// AskLives takes the current lives balance alongside its data object, while SendLives takes
    /// only the data object.
    /// </summary>
    void AskLives(int livesBalance, TrackFBLivesData data);
    void SendLives(TrackFBLivesData data);
    void Balance(TrackBalanceData data);
    void Reward(RewardParams rewardParams);
    /// <summary>
    /// PushPopup takes three plain values: whether the prompt was accepted, the level id and a
    /// depositor flag.
    /// </summary>
    void PushPopup(bool accepted, int levelId, bool isDepositor);
    void Ad(AdParams adParams);
    void AdClose(AdParams adParams);
    void ProductMovement(ProductMovementData data);
    void BankOpen(ShopOpenData data);
    void PiggyBankProgress(PiggyBankProgressData data);
    void OfferShowUp(OfferShowUpData data);
    void PiggyBankPurchase(PiggyBankPurchaseData data);
    void ParrotProgress(ParrotProgressData data);
    void OfferPurchase(OfferPurchaseData data);
    void ParrotShowUp(ParrotShowUpData data);
    void BankPurchase(BankPurchaseData data);
    void BankOpenMore(BankOpenMoreData data);
}
