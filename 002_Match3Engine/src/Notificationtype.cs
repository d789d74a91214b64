/// <summary>
/// Whether a local notification is timed from the event's start or before its end.
/// </summary>
public enum Notificationtype
{
    StartEvent,
    EndEvent
}
