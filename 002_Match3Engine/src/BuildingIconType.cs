/// <summary>
/// Two building icon states; BuildingState is 0 and so is the default.
/// </summary>
public enum BuildingIconType
{
    BuildingState,
    WaitingForButton
}
