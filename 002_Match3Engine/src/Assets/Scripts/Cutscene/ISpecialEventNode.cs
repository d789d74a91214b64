namespace Assets.Scripts.Cutscene
{
    /// <summary>
    /// A cutscene node that needs the event whose cutscene runs it.
    /// </summary>
    public interface ISpecialEventNode
    {
        void SetEvent(EventItem eventItem);
    }
}
