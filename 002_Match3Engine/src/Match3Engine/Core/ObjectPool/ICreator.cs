namespace Match3Engine.Core.ObjectPool
{
    /// <summary>
    /// Interface for classes with create resposibility
    /// </summary>
    public interface ICreator
    {
        /// <summary>
        /// Create's new pull object
        /// </summary>
        /// <returns>Creating instance of IPoolObject</returns>
        IPoolObject Create();
    }
}
