namespace Assets.Scripts.Core
{
    /// <summary>
    /// Marks a receiver of the meta-game's events (Assets.Scripts.Core.EventManager).
    /// </summary>
    public interface IEventHandler
    {
    }
}
