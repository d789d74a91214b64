/// <summary>
/// Timer reading made of a status and an int value; the default is NotConnected with 0.
/// </summary>
public struct GameServerTimerResult
{
    public GameServerTimerStatus status;

    public int value;
}
