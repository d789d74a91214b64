/// <summary>
/// Name placement for dialogue; Left is 0 and hence the default.
/// </summary>
public enum DialogueNamePosition
{
    Left,
    Right
}
