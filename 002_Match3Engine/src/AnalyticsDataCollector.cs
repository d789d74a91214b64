/*
 * Holds one instance of each analytics payload type, created together with the collector. Code
 * that reads or writes a given field through the same collector works on that one object, so it
 * sees whatever values were last written to it.
 */
using Assets.Scripts.Core;

public class AnalyticsDataCollector
{
	/// <summary>
	/// Each initializer runs once per collector, and none of these fields is reassigned here.
	/// </summary>
	public ShareAnalyticsData shareAnalyticsData = new ShareAnalyticsData();
	public LocationAnalyticsData locationAnalyticsData = new LocationAnalyticsData();
	public ProductMovementData productMovementData = new ProductMovementData();
	public ShopOpenData shopOpenData = new ShopOpenData();
	public PiggyBankProgressData piggyBankProgressData = new PiggyBankProgressData();
	public OfferShowUpData offerShowUpData = new OfferShowUpData();
	public PiggyBankPurchaseData piggyBankPurchaseData = new PiggyBankPurchaseData();
	public ParrotProgressData parrotProgressData = new ParrotProgressData();
	public OfferPurchaseData offerPurchaseData = new OfferPurchaseData();
	public ParrotShowUpData parrotShowUpData = new ParrotShowUpData();
	public BankPurchaseData bankPurchaseData = new BankPurchaseData();
	public BankOpenMoreData shopOpenMoreData = new BankOpenMoreData();
}
