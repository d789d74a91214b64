namespace Match3Engine.Memento
{
    /// <summary>
    /// Interface for memento states
    /// </summary>
    public interface IMemento
    {
        /// <summary>
        /// Restores specified originator.
        /// </summary>
        /// <param name="originator">Originator.</param>
        void Restore(IOriginator originator);
    }
}
