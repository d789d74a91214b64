/*
 * Badges register through AddNotificationObject, and notifiers are read from the protected
 * _notificationsList, which this class never adds to. UpdateNotifications recounts every badge
 * from scratch, so changes to notifiers' Active flags show only after it runs.
 */
using System.Collections.Generic;

/// <summary>
/// Keeps the notification badges (UINotification) of a scene and the notifiers behind them. A
/// notifier counts for its own badges and for the badges of every notifier above it.
/// </summary>
public class UINotificationBaseController
{
    public class Notifier
    {
        public UINotificationNames.Names Name;
        public Notifier Parent;
        public string SpecialID;
        /// <summary>
        /// Only active notifiers are counted; a new Notifier starts inactive.
        /// </summary>
        public bool Active;

        public Notifier(UINotificationNames.Names name, Notifier parent, string specialID)
        {
            Name = name;
            Parent = parent;
            SpecialID = specialID;
        }

        /// <summary>
        /// Both must match; a null SpecialID matches only a null specialID.
        /// </summary>
        public bool Matches(UINotificationNames.Names name, string specialID)
        {
            return Name == name && SpecialID == specialID;
        }
    }

    /// <summary>
    /// Read here but never added to in this class; RemoveNotifier only deactivates entries, so the
    /// list does not shrink.
    /// </summary>
    protected List<Notifier> _notificationsList = new List<Notifier>();

    private readonly List<UINotification> _notificationObjects = new List<UINotification>();

    public virtual void Init()
    {
        UpdateNotifications();
    }

    public void AddNotificationObject(UINotification notification)
    {
        // A badge is kept once, however often it is added.
        if (!_notificationObjects.Contains(notification))
        {
            _notificationObjects.Add(notification);
        }
    }

    public void ClearNotificationObjects()
    {
        _notificationObjects.Clear();
    }

    /// <summary>
    /// Deactivates every matching notifier, whatever its parent, instead of removing it, then
    /// refreshes all badges.
    /// </summary>
    public void RemoveNotifier(UINotificationNames.Names name, string specialID)
    {
        foreach (var notifier in _notificationsList)
        {
            if (notifier.Matches(name, specialID))
            {
                notifier.Active = false;
            }
        }
        UpdateNotifications();
    }

    public void UpdateNotifications()
    {
        // Drops badges whose objects Unity has destroyed.
        _notificationObjects.RemoveAll(x => x == null);
        foreach (var notification in _notificationObjects)
        {
            int count = 0;
            foreach (var notifier in _notificationsList)
            {
                // Example: an active notifier A with an active parent B. A badge named like B
                // counts both and shows 2; a badge named like A counts only A and shows 1.
                if (notifier.Active && IsUnder(notifier, notification.notificationName, notification.specialID))
                {
                    count++;
                }
            }
            if (count > 0)
            {
                notification.Activate(count);
            }
            else
            {
                notification.Disable();
            }
        }
    }

    private static bool IsUnder(Notifier notifier, UINotificationNames.Names name, string specialID)
    {
        // Walks from the notifier itself up through Parent until a match or the top.
        for (var current = notifier; current != null; current = current.Parent)
        {
            if (current.Matches(name, specialID))
            {
                return true;
            }
        }
        return false;
    }
}
