/// <summary>
/// Eleven kinds of offline server events, from Connect at 0 through ChangingLinkedServer at 10.
/// </summary>
public enum GameServerOfflineEventType
{
    Connect,
    SetLevel,
    Disconnect,
    SendTransaction,
    TransactionResult,
    ProgressStart,
    ProgressFinish,
    ProductMovements,
    UserProfile,
    Login,
    ChangingLinkedServer
}
