/// <summary>
/// Result of a store transaction, as IapController reports it to the payment handlers.
/// </summary>
public enum TXN_RESULT
{
    Authorized,
    Pending,
    Refused,
    Error,
    Canceled
}
