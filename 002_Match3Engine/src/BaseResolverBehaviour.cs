/// <summary>
/// Base for save-conflict resolver strategies: subclasses give the mismatch flag, the merge
/// behaviour and a debug name, and auto-merge is required only when the case is not a mismatch and
/// there is no Facebook login.
/// </summary>
public abstract class BaseResolverBehaviour
{
    public bool IsAutoMergeRequired()
    {
        return !IsMismatchBehaviour() && !FacebookActions.IsFacebookLoggedIn();
    }

    public abstract bool IsMismatchBehaviour();
    public abstract AutoMergeBehaviour GetAutoMergeBehaviour();
    public abstract string GetDebugName();

    public virtual ResolveStatus GetResolvingStatus()
    {
        return ResolveStatus.ResolvingSaves;
    }

    public virtual string GetTitleTextKey()
    {
        return "SavesResolver.Title";
    }

    public virtual string GetDescTextKey()
    {
        return "SavesResolver.ServerDescription";
    }
}
