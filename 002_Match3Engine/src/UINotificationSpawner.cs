/*
 * Clones a notification template under this object and sets its name in Awake, before the clone's
 * Start registers it.
 */
using UnityEngine;

public class UINotificationSpawner : MonoBehaviour
{
    public UINotificationNames.Names Name;
    public GameObject UINotificationTemplate;

    public void Awake()
    {
        var spawnedNotification = Object.Instantiate(this.UINotificationTemplate, transform, false);
        spawnedNotification.GetComponent<UINotification>().notificationName = this.Name;
    }
}
