/// <summary>
/// Callback that takes a response status plus a payload typed as T.
/// </summary>
public delegate void GameServerDataCallback<T>(GameServerResponseStatus status, T data);
