/// <summary>
/// Map resolver: not a mismatch case, so auto-merge is required unless logged into Facebook; it
/// keeps local saves.
/// </summary>
public class OnMapResolverBehaviour : BaseResolverBehaviour
{
    public override bool IsMismatchBehaviour()
    {
        return false;
    }

    public override AutoMergeBehaviour GetAutoMergeBehaviour()
    {
        return AutoMergeBehaviour.KeepLocalSaves;
    }

    public override string GetDebugName()
    {
        return "OnMap";
    }
}
