/// <summary>
/// Seven building transition kinds; None is 0 and the default, and Never is 6.
/// </summary>
public enum BuildingTransitionType
{
    None,
    Progress,
    FreeCustomization,
    MakeCustomizable,
    PreviewCustomization,
    Once,
    Never
}
