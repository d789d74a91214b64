/// <summary>
/// Start-up resolver: not a mismatch case, keeps local saves on merge, and uses the default status
/// and text keys.
/// </summary>
public class OnStartResolverBehaviour : BaseResolverBehaviour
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
        return "OnStart";
    }
}
