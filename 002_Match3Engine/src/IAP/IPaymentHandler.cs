using Assets.Scripts.Core;

namespace IAP
{
    /// <summary>
    /// Receives the transactions of IapController through Assets.Scripts.Core.EventManager.
    /// </summary>
    public interface IPaymentHandler : IEventHandler
    {
        void SendTransaction(IAPProduct iapProduct);

        void ResultTransaction(IAPProduct iapProduct, TXN_RESULT result, string purchaseName, string paymentId, bool test = false);
    }
}
