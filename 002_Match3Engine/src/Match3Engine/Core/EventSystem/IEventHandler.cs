namespace Match3Engine.Core.EventSystem
{
    /// <summary>
    /// Marks a receiver of match-3 events; EventManager.Notify&lt;T&gt; reaches the handlers of type T.
    /// </summary>
    public interface IEventHandler
    {
    }
}
