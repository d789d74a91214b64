/// <summary>
/// Sound kinds; CustomSound aliases Custom at 0, so DefaultButton is 1.
/// </summary>
public enum AudioClipType
{
    Custom,
    CustomSound = Custom,
    DefaultButton,
    DefaultClick,
    DefaultCloseButton,
    DefaultWindowOpen,
    DefaultWindowClose,
    None,
    AppearObject,
    AppearRoads,
    ApprearPlants
}
