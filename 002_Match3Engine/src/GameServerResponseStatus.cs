/// <summary>
/// Ok is 2, so an unset status of 0 reads as ServerError.
/// </summary>
public enum GameServerResponseStatus
{
    ServerError,
    GameError,
    Ok
}
