/*
 * Inspector links for a notification anchor: its anchor, root and animation.
 */
using UnityEngine;

public class UINotificationAnchor : MonoBehaviour
{
    public NotificationAnchor anchor;
    public RectTransform root;
    public UIElementBaseAnimation anchorAnimation;
}
