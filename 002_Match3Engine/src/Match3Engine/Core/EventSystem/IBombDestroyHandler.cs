/*
 * Event handler given a bomb's radius, its explosion and the slot.
 */
using Match3Engine.Explosions;

namespace Match3Engine.Core.EventSystem
{
    public interface IBombDestroyHandler : IEventHandler
    {
        void OnBomb(int radius, IExplosion explosion, Slot slot); 
    }
}
