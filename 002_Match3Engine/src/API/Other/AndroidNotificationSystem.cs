/*
 * Android local notifications built on the Area730 plugin. Each scheduled notification gets a
 * fresh id from a counter kept in PlayerPrefs, a delay computed from its target time, and fixed
 * small and large icon names. Cancelling goes through the plugin's cancelAll.
 */
namespace API.Other
{
    using Area730.Notifications;
    using Facebook.Unity;
    using UnityEngine;

    public class AndroidNotificationSystem : INotificationSystem
    {
        /// <summary>
        /// PlayerPrefs key holding the last id handed out, so ids keep increasing across app
        /// restarts.
        /// </summary>
        const string PP_ANDROID_LAST_NOTIFICATION_ID = "AndroidLastNotificationId";

        public void CancelAllLocalNotifications()
        {
            AndroidNotifications.cancelAll();
        }

        public void RegisterForNotifications()
        {

        }

        public void ScheduleLocalNotification(LocalNotification localNotification)
        {
            NotificationBuilder builder = new NotificationBuilder(
                GetNextId(),
                localNotification.notificationTitle,
                localNotification.notificationText
            );

            // Difference between the target time and now. The multiplication below uses 1000L, so
            // it is done in long and cannot overflow int, e.g. 3600 becomes 3600000. A target
            // already in the past gives a negative delay.
            int delay = localNotification.scheduledTime - DateTimeUtils.GetCurrentTime();

            builder.setDelay(delay * 1000L);

            builder.setSmallIcon("ic_stat_small");
            builder.setLargeIcon("ic_stat_large");

            AndroidNotifications.scheduleNotification(builder.build());
        }

        /// <summary>
        /// Returns 1 when no id is stored yet, otherwise the stored id plus one. The result is
        /// saved before returning, so consecutive calls yield 1, 2, 3.
        /// </summary>
        private int GetNextId()
        {
            int id = 1;

            if (PlayerPrefs.HasKey(PP_ANDROID_LAST_NOTIFICATION_ID))
            {
                id = PlayerPrefs.GetInt(PP_ANDROID_LAST_NOTIFICATION_ID);

                id++;
            }

            PlayerPrefs.SetInt(PP_ANDROID_LAST_NOTIFICATION_ID, id);

            return id;
        }
    }

}
