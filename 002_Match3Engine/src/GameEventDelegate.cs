/// <summary>
/// Handler for game events; the in modifier lets a handler for base args serve a delegate for
/// derived args.
/// </summary>
public delegate void GameEventDelegate<in TArgs>(TArgs args) where TArgs : GameEventArgs;
