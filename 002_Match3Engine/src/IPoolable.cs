/// <summary>
/// Hooks an object implements for entering and leaving a pool.
/// </summary>
public interface IPoolable
{
    void OnPoolEnter();
    void OnPoolExit();
}
