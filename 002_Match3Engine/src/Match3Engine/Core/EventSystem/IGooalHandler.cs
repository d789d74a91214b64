/*
 * Event handler that adds a count of progress to an id.
 */
namespace Match3Engine.Core.EventSystem
{
    public interface IGooalHandler : IEventHandler
    {
        void AddProgress(int id, int count);
    }
}
