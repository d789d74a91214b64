using API.Other;

/// <summary>
/// Local notifications of the running events, scheduled while the game is paused or closed and
/// cancelled when it comes back. The game is built for Android only (see ConstantsNetwork).
/// </summary>
public class NotificationsController
{
    private const int TEST_NOTIFICATION_DELAY = 10;

    private readonly INotificationSystem _system = new AndroidNotificationSystem();

    public NotificationsController()
    {
        _system.RegisterForNotifications();
    }

    public void ScheduleAllLocalNotifications()
    {
        _system.CancelAllLocalNotifications();
        if (!GameController.PushEnabled || !MonoSingleton<GameController>.HasInstance || MonoSingleton<GameController>.Instance.EventController == null)
        {
            return;
        }

        int now = DateTimeUtils.GetCurrentTime();
        foreach (EventItem item in MonoSingleton<GameController>.Instance.EventController.Events.Values)
        {
            foreach (LocalNotification notification in item.GetLocalPushNotification())
            {
                // A time already past would fire at once.
                if (notification.scheduledTime > now)
                {
                    _system.ScheduleLocalNotification(notification);
                }
            }
        }
    }

    public void CancelAllLocalNotifications()
    {
        _system.CancelAllLocalNotifications();
    }

    public void ScheduleTestNotification()
    {
        _system.ScheduleLocalNotification(new LocalNotification
        {
            notificationTitle = "Test",
            notificationText = "Test notification",
            scheduledTime = DateTimeUtils.GetCurrentTime() + TEST_NOTIFICATION_DELAY
        });
    }
}
