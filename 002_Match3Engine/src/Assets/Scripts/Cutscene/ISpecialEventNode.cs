namespace Assets.Scripts.Cutscene
{
    /// <summary>
    /// A cutscene node that acts on the event whose cutscene plays it.
    /// </summary>
    public interface ISpecialEventNode
    {
        void SetEvent(EventItem eventItem);
    }
}
