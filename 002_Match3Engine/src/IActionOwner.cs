/// <summary>
/// Takes the name by ref, so an implementation can overwrite the caller's string, and returns a
/// bool.
/// </summary>
public interface IActionOwner
{
    bool TryRenameCharacterName(ref string characterName);
}
