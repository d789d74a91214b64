/// <summary>
/// Pool object contract exposing Reset and InitPool, both parameterless and returning nothing.
/// </summary>
public interface IPoolableObject
{
    void Reset();
    void InitPool();
}
