/// <summary>
/// Marks a gift that grants a booster; UIHalloweenGift flies such gifts to the booster target.
/// </summary>
public interface IBoosterGift
{
    BoosterType ValueType { get; }
}
