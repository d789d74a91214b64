/// <summary>
/// Placement on the game screen where an event's notification is shown.
/// </summary>
public enum NotificationAnchor
{
}
