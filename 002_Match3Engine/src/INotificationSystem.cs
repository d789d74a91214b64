/*
 * Notification contract: register, cancel all local notifications, and schedule a
 * LocalNotification.
 */
using API.Other;
public interface INotificationSystem
{
    void RegisterForNotifications();

    void CancelAllLocalNotifications();

    void ScheduleLocalNotification(LocalNotification localNotification);
}
