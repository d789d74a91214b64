/// <summary>
/// Contract for anything that exposes a read-only float Weight.
/// </summary>
public interface IWeightObject
{
    float Weight { get; }
}
