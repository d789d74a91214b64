/*
 * Event handler receiving a slot and whether the rainbow was a mix.
 */
namespace Match3Engine.Core.EventSystem
{
    public interface IRainbowHandler : IEventHandler
    {
        void OnRainbow(bool isMix, Slot slot);
    }
}
