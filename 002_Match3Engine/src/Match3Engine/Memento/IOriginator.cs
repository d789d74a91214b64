namespace Match3Engine.Memento
{
    /// <summary>
    /// Interface for memento originators
    /// </summary>
    public interface IOriginator
    {
        /// <summary>
        /// GetState returns a memento that SetState takes back to restore this object.
        /// </summary>
        IMemento GetState();
        void SetState(IMemento state);
    }
}
