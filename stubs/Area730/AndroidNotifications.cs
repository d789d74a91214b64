// Stand-in for the Area730 Android local-notifications plugin. No device: scheduled notifications are
// kept in AndroidNotifications.Scheduled and none is shown.
using System.Collections.Generic;

namespace Area730.Notifications
{
    public class Notification
    {
        public int Id;
        public string Title;
        public string Body;
        public long Delay;
        public string SmallIcon;
        public string LargeIcon;
    }

    public class NotificationBuilder
    {
        private readonly Notification m_Notification;

        public NotificationBuilder(int id, string title, string body)
        {
            m_Notification = new Notification { Id = id, Title = title, Body = body };
        }

        public NotificationBuilder setDelay(long delayMs)
        {
            m_Notification.Delay = delayMs;
            return this;
        }

        public NotificationBuilder setSmallIcon(string iconName)
        {
            m_Notification.SmallIcon = iconName;
            return this;
        }

        public NotificationBuilder setLargeIcon(string iconName)
        {
            m_Notification.LargeIcon = iconName;
            return this;
        }

        public Notification build()
        {
            return m_Notification;
        }
    }

    public static class AndroidNotifications
    {
        public static readonly List<Notification> Scheduled = new List<Notification>();

        public static void scheduleNotification(Notification notification)
        {
            Scheduled.Add(notification);
        }

        public static void cancelAll()
        {
            Scheduled.Clear();
        }
    }
}
