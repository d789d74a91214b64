namespace Match3Engine.Core.EventSystem
{
    /// <summary>
    /// Receives tournament place progress: the goal id and the amount to add.
    /// </summary>
    public interface IPlaceHandler : IEventHandler
    {
        void AddProgress(int id, int count);
    }
}
