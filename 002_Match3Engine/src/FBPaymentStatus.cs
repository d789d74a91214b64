/// <summary>
/// Four payment states numbered 0 to 3; default(FBPaymentStatus) is NotConsumed.
/// </summary>
public enum FBPaymentStatus
{
    NotConsumed,
    ConsumedOnClient,
    WaitingForServer,
    ConsumedOnServer
}
