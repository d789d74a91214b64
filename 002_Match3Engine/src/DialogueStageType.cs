/// <summary>
/// Dialogue stage kind; None is 0, so unset values read as None.
/// </summary>
public enum DialogueStageType
{
    None,
    Show,
    Hide
}
