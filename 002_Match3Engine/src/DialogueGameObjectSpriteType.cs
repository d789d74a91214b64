/// <summary>
/// Two dialogue sprite choices; Default is 0 and so is the default value.
/// </summary>
public enum DialogueGameObjectSpriteType
{
    Default,
    BackSprite
}
