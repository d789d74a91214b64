namespace MTools
{
    /// <summary>
    /// The same singleton under the name a few files write; it shares the instance of the global
    /// MonoSingleton&lt;T&gt;.
    /// </summary>
    public abstract class MonoSingleton<T> : global::MonoSingleton<T> where T : global::MonoSingleton<T>
    {
    }
}
