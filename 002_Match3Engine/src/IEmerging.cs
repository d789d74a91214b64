/// <summary>
/// Contract for emerging objects with a priority, exposing subscribe, play and play-finished calls.
/// </summary>
public interface IEmerging
{
    void Subscribe();
    void Play();
    void PlayFinished();
    int Priority { get; }
}
