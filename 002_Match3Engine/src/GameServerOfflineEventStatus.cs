/// <summary>
/// Offline event state; Waiting is 0, so default(GameServerOfflineEventStatus) is Waiting.
/// </summary>
public enum GameServerOfflineEventStatus
{
    Waiting,
    Sent
}
