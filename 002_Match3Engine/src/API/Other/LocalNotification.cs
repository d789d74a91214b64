/*
 * Plain data for a local notification: its title, body and the time it should fire, plus a variant
 * that also carries a Notificationtype.
 */
namespace API.Other
{
    public class LocalNotification : object
    {
        public string notificationTitle;
        public string notificationText;

        public int scheduledTime;
    }

    [System.Serializable]
    public class TypedLocalNotification : LocalNotification
    {
        public Notificationtype type;
    }
}
