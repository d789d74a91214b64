/// <summary>
/// How a UI element shows or hides: with its animation, at once, or animated even when already in
/// that state.
/// </summary>
public enum UIAnimationMode
{
    Default,
    Immediate,
    Force
}
