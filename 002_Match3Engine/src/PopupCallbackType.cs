/// <summary>
/// Two outcomes of a popup callback: accepted or denied.
/// </summary>
public enum PopupCallbackType
{
    Accepted,
    Denied
}
