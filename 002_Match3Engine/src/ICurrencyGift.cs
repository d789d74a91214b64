/// <summary>
/// Marks a soft-currency gift; ValueType picks which currency counter the animation flies to.
/// </summary>
public interface ICurrencyGift
{
    SoftCurrencyType ValueType { get; }
}
