/// <summary>
/// Timer status; NotConnected is 0, the default for unset values.
/// </summary>
public enum GameServerTimerStatus
{
    NotConnected,
    Reliable,
    NotReliable
}
