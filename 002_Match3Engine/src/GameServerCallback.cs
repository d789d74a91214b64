/// <summary>
/// Callback signature that takes one GameServerResponse and returns nothing.
/// </summary>
public delegate void GameServerCallback(GameServerResponse response);
