using Match3Engine.Memento;

namespace Match3Engine.Core.ObjectPool
{
    /// <summary>
    /// Interface for classes with pool resposibility
    /// </summary>
    public interface IPool
    {
        /// <summary>
        /// Pops the specified state from the pool.
        /// </summary>
        /// <returns>Returns pool object</returns>
        /// <param name="state">State</param>
        IPoolObject Pop(IMemento state);

        /// <summary>
        /// Pops the specified state within the given type from the pool.
        /// </summary>
        /// <returns>Returns pool object</returns>
        /// <param name="state">State</param>
        /// <typeparam name="T">restrictions for IPoolObject interface implementation</typeparam>
        T Pop<T>(IMemento state) where T : IPoolObject;

        /// <summary>
        /// Pushes the pool object item to the pool.
        /// </summary>
        /// <param name="item">Instance of IPoolObejct</param>
        void Push(IPoolObject item);
    }
}
