/// <summary>
/// Holds one product-movement analytics record; SetData overwrites all six fields in one call, so a
/// reused instance keeps nothing from an earlier record.
/// </summary>
public class ProductMovementData
{
	public string productType;
	public int productAmount;
	public int productBalance;
	public string action;
	public string triggerId;
	public string triggerSourceId;

	public void SetData(string productType, int productAmount, int productBalance,
						 string action, string triggerId, string triggerSourceId)
	{
		this.productType = productType;
		this.productAmount = productAmount;
		this.productBalance = productBalance;
		this.action = action;
		this.triggerId = triggerId;
		this.triggerSourceId = triggerSourceId;
	}
}
