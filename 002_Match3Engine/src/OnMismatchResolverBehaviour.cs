/// <summary>
/// Resolver for save mismatches: a mismatch case with auto-merge disabled, reporting its own
/// resolving status and using mismatch-specific title and description text keys in place of the
/// defaults.
/// </summary>
public class OnMismatchResolverBehaviour : BaseResolverBehaviour
{
    public override bool IsMismatchBehaviour()
    {
        return true;
    }

    public override AutoMergeBehaviour GetAutoMergeBehaviour()
    {
        return AutoMergeBehaviour.Disabled;
    }

    public override ResolveStatus GetResolvingStatus()
    {
        return ResolveStatus.ResolvingSavesOnMismatch;
    }

    public override string GetDebugName()
    {
        return "OnMismatch";
    }

    public override string GetTitleTextKey()
    {
        return "SavesResolver.TitleMismatch";
    }

    public override string GetDescTextKey()
    {
        return "SavesResolver.DescMismatch";
    }
}
