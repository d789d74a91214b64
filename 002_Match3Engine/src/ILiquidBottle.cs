/// <summary>
/// Container contract built on capacity: reserve and fill amounts, read progress and its limit, and
/// check full, empty and reserve states.
/// </summary>
public interface ILiquidBottle
{
    float ReservedCapacity { get; }

    float FillingProgress { get; }

    float FillingProgressLimit { get; }

    float Capacity { get; set; }

    bool Filled { get; }

    bool Emptied { get; }

    bool FullReserve { get; }

    bool EmptyReserve { get; }

    float ProccesSpeed { get; set; }

    void ReserveCapacity(float amount);

    void FillIn(float amount);
}
