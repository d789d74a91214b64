/*
 * Badge that registers itself with the GameController's UINotificationController in Start, begins
 * hidden and asks the controller to refresh. When activated it shows either an exclamation mark or
 * a count.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

public class UINotification : MonoBehaviour
{
    public GameObject notifier;
    public UINotificationNames.Names notificationName;
    public TextMeshProUGUI number;
    public string specialID = string.Empty;

    private void OnEnable()
    {
        // Guarded because OnEnable runs before Start, and the controller may still be null at that
        // point.
        if (MonoSingleton<GameController>.Instance.UINotificationController == null)
            return;

        MonoSingleton<GameController>.Instance.UINotificationController.UpdateNotifications();
    }

    private void Start()
    {
        this.Disable();
        MonoSingleton<GameController>.Instance.UINotificationController.AddNotificationObject(this);
        MonoSingleton<GameController>.Instance.UINotificationController.UpdateNotifications();
    }

    public void Activate(int value = 1)
    {
        if (notifier)
        {
            notifier.SetActive(true);
        }

        // A value of 1 shows "!"; any other value, including 0, shows the number, so 5 shows "5".
        if (value == 1)
            number.text = "!";
        else
            number.text = value.ToString();
    }

    public void Disable()
    {
        if (notifier)
            notifier.SetActive(false);
    }
}
