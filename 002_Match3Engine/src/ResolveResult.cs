/// <summary>
/// The two choices between keeping the local saves and taking the server's saves.
/// </summary>
public enum ResolveResult
{
    KeepLocalSaves,
    GetServerSaves
}
