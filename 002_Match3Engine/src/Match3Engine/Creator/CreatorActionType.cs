/*
 * Four creator actions: Toggle, Add, Remove and Auto, numbered 0 to 3.
 */
namespace Match3Engine.Creator
{
    public enum CreatorActionType
    {
        Toggle, 
        Add,
        Remove,
        Auto
    }
}
