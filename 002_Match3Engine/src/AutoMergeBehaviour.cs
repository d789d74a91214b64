/// <summary>
/// Save merge choices; KeepLocalSaves is 0, so it is the default.
/// </summary>
public enum AutoMergeBehaviour
{
    KeepLocalSaves,
    GetServerSaves,
    Disabled
}
