/// <summary>
/// Base for popup handlers, with empty init, level-start and progress hooks that subclasses
/// override as needed.
/// </summary>
public abstract class UIInfinityLevelsEventItemHandler : UIEventHandler
{
    public virtual void OnInit(InfinityLevelsEventItem item)
    {
    }

    public virtual void OnStartLevel(InfinityLevelsEventItem item)
    {
    }

    public virtual void UpdateProgress(InfinityLevelsEventItem item)
    {

    }
}
