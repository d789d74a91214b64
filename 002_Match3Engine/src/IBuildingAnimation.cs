/// <summary>
/// Contract for a building animation that exposes a single Play call.
/// </summary>
public interface IBuildingAnimation
{
    void Play();
}
