/// <summary>
/// Five dialogue object actions, from Show at 0 through ForceHide at 4.
/// </summary>
public enum DialogueObjectActionType
{
    Show,
    Hide,
    MakeActive,
    MakePassive,
    ForceHide
}
