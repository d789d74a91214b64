/// <summary>
/// Login state of a game server account. NotLinked is the only state a login starts from.
/// </summary>
public enum AccountLinkingState
{
    NotLinked,
    Linking,
    Linked
}
