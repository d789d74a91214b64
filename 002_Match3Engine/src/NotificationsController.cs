using System.Collections.Generic;
using API.Other;

/// <summary>
/// Local notifications are scheduled when the game pauses or quits and cancelled when it resumes.
/// </summary>
public class NotificationsController
{
    private readonly INotificationSystem notificationSystem = new AndroidNotificationSystem();

    public NotificationsController()
    {
        notificationSystem.RegisterForNotifications();
    }

    public void ScheduleAllLocalNotifications()
    {
        CancelAllLocalNotifications();

        if (!GameController.PushEnabled || GameController.Instance.EventController == null)
        {
            return;
        }

        int currentTime = DateTimeUtils.GetCurrentTime();
        foreach (EventItem eventItem in GameController.Instance.EventController.Events.Values)
        {
            foreach (LocalNotification notification in eventItem.GetLocalPushNotification())
            {
                // A time already passed would fire at once.
                if (notification.scheduledTime > currentTime)
                {
                    notificationSystem.ScheduleLocalNotification(notification);
                }
            }
        }
    }

    public void CancelAllLocalNotifications()
    {
        notificationSystem.CancelAllLocalNotifications();
    }

    public void ScheduleTestNotification()
    {
        LocalNotification notification = new LocalNotification();
        notification.notificationTitle = "Test";
        notification.notificationText = "Test notification";
        notification.scheduledTime = DateTimeUtils.GetCurrentTime() + 10;

        notificationSystem.ScheduleLocalNotification(notification);
    }
}
