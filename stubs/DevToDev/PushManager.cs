// Stand-in for the devtodev SDK's push notifications (DevToDev.PushManager and its handler types).
// No device: no token is ever received and no push arrives, so the handlers are kept but never called.
using System.Collections.Generic;

namespace DevToDev
{
    public delegate void OnPushReceivedHandler(IDictionary<string, string> pushAdditionalData);

    public delegate void OnPushOpenedHandler(PushMessage pushMessage, ActionButton actionButton);

    public delegate void OnPushTokenReceivedHandler(string pushToken);

    public delegate void OnPushTokenFailedHandler(string error);

    public class PushMessage
    {
        public string ActionString { get; private set; }

        public IDictionary<string, string> AdditionalData { get; private set; }
    }

    public class ActionButton
    {
    }

    public static class PushManager
    {
        public static string FirebaseSenderId { get; set; }

        public static OnPushReceivedHandler PushReceived { get; set; }

        public static OnPushOpenedHandler PushOpened { get; set; }

        public static OnPushTokenReceivedHandler PushTokenReceived { get; set; }

        public static OnPushTokenFailedHandler PushTokenFailed { get; set; }

        public static bool PushNotificationsEnabled { get; set; }
    }
}
