/// <summary>
/// Resolver used when the internet becomes available: it counts as a mismatch case, so auto-merge
/// is not required, keeps local saves when merging and reports its own resolving status.
/// </summary>
public class OnConnectResolverBehaviour : BaseResolverBehaviour
{
    public override bool IsMismatchBehaviour()
    {
        return true;
    }

    public override AutoMergeBehaviour GetAutoMergeBehaviour()
    {
        return AutoMergeBehaviour.KeepLocalSaves;
    }

    public override string GetDebugName()
    {
        return "OnInternetBecameAvailable";
    }

    public override ResolveStatus GetResolvingStatus()
    {
        return ResolveStatus.ResolvingSavesOnInternetBecameAvailable;
    }
}
