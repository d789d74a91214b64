/*
 * Implements both analytics interfaces with every tracking call doing nothing, so code can report
 * analytics with no backend behind it. The two flags are plain stored properties that this class
 * never reads.
 */
using UnityEngine;

public class DummyAnalyticsSystem : IAnalyticsSystem, IAnalyticsEnable {
	#region IAnalyticsEnable implementation
	/// <summary>
	/// Only stored. Setting either flag changes nothing here, because every method below is empty
	/// either way.
	/// </summary>
	public bool Disable { get; set; }
	public bool LogEnabled { get; set; }
	#endregion

	#region IAnalyticsSystem implementation
	/// <summary>
	/// Every method in this region ignores its arguments, so null data objects cause no error and
	/// nothing is sent or kept.
	/// </summary>
	public void Ad (AdParams adParams)
	{
	}

	public void AdClose (AdParams adParams)
	{
	}

	public void AppOpen ()
	{
	}

	public void AskLives (int livesBalance, TrackFBLivesData data)
	{
	}

	public void Balance (TrackBalanceData data)
	{
	}

	public void BuyIAP (TrackBuyIAPData data)
	{
	}

	public void CoinsReceived (int coinsReceived, TrackCoinsData data)
	{
	}

	public void CoinsSpent (int coinsSpent, TrackCoinsData data)
	{
	}

	public void ConnectToFacebook (int levelID)
	{
	}

	public void DisconnectFacebook (int levelId)
	{
	}

	public void Invite (TrackInviteData data)
	{
	}

    public void LevelAttempts(TrackLevelData data) {
	}

    public void LevelSetup(TrackLevelData data) {
	}

	public void Location (TrackLocationData data)
	{
	}

	public void OfferPurchase (OfferPurchaseData data)
	{
	}

	public void OfferShowUp (OfferShowUpData data)
	{
	}

	public void ParrotProgress (ParrotProgressData data)
	{
	}

	public void ParrotShowUp (ParrotShowUpData data)
	{
	}

	public void PiggyBankProgress (PiggyBankProgressData data)
	{
	}

	public void PiggyBankPurchase (PiggyBankPurchaseData data)
	{
	}

	public void ProductMovement (ProductMovementData data)
	{
	}

	/// <summary>
	/// Takes a raw amount, currency and ids rather than a data object, and drops them like the
	/// rest.
	/// </summary>
	public void Purchase (float amount, string currency, string productId, string transactionId)
	{
	}

	public void PushPopup (bool accepted, int levelId, bool isDepositor)
	{
	}

	public void Quest (TrackQuestData data)
	{
	}

	public void RateApp (TrackRateAppData data)
	{
	}

	public void Reward (RewardParams rewardParams)
	{
	}

	public void SendLives (TrackFBLivesData data)
	{
	}

	/// <summary>
	/// The push token and user id are thrown away, so no identity is kept between calls.
	/// </summary>
	public void SetPushToken (string token)
	{
	}

	public void SetUserID (string userID)
	{
	}

	public void Share (TrackShareData data)
	{
	}

	public void BankOpen (ShopOpenData data)
	{
	}

	public void BankOpenMore (BankOpenMoreData data)
	{
		
	}
	
	public void BankPurchase (BankPurchaseData data)
	{
		
	}

	public void TutorialSequence (int tutorialStepID, string dialogAction)
	{
	}

	public void Unsync (TrackUnsyncData data)
	{
	}
	#endregion
}
