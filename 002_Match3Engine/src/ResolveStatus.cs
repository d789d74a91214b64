/// <summary>
/// Todo is the default, so a new resolver lets the first start-time resolve through.
/// </summary>
public enum ResolveStatus
{
    Todo,
    ResolvingSaves,
    ResolvingSavesOnMismatch,
    ResolvingSavesOnInternetBecameAvailable,
    Resolved
}
