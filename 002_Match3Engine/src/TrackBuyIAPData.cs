/*
 * Holds an in-app purchase event with the store product, the game's product, price, ids and the
 * balances before and after purchase.
 */
using System.Collections.Generic;

public class TrackBuyIAPData
{
    public UnityEngine.Purchasing.Product product;
    public IAPProduct iapProduct;
    public string purchaseName;
	public float price;
	public int levelId;
	public string itemId;
	public string sourceTypeId;
	public string levelSourceTypeId;
	public System.Collections.Generic.Dictionary<int, int> preCurrencyBalance;
	public System.Collections.Generic.Dictionary<int, int> postCurrencyBalance;
	public System.Collections.Generic.Dictionary<BoosterType, int> preBoosterBalance;
	public System.Collections.Generic.Dictionary<BoosterType, int> postBoosterBalance;
    public string internalTransactionId;
    public string transactionId;
    public bool test = false;
    
	/// <summary>
	/// Creates all four balance maps empty, so callers can add entries without null checks. The
	/// test field stays false unless set.
	/// </summary>
	public TrackBuyIAPData(){
		preCurrencyBalance = new Dictionary<int, int>();
		postCurrencyBalance = new Dictionary<int, int>();
		preBoosterBalance = new Dictionary<BoosterType, int>();
		postBoosterBalance = new Dictionary<BoosterType, int>();
	}
 }
