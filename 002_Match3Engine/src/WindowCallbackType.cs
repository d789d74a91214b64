/// <summary>
/// Declares no named values, so only a cast or default gives it a value.
/// </summary>
public enum WindowCallbackType
{
}
