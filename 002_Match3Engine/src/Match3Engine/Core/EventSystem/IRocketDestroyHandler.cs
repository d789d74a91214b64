/*
 * Event handler whose one callback receives the Slot of a rocket event.
 */
namespace Match3Engine.Core.EventSystem
{
    public interface IRocketDestroyHandler : IEventHandler
    {
        void OnRocket(Slot slot);
    }
}
