/*
 * Event handler for a booster type being used or bought, with a count.
 */
namespace Match3Engine.Core.EventSystem
{
    public interface IBoosterHandler : IEventHandler
    {
        void UseBooster(BoosterType type, int count);
        void BuyBooster(BoosterType type, int count);

	}
}
