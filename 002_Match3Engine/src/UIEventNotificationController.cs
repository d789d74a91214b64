/*
 * Creates one notification UI element for each special event item under the anchor that matches
 * the item's anchor. It tracks the elements by item id so they can be destroyed one at a time or
 * all together. Hide and show work on the anchors' animations, so every tracked notification stays
 * in the dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIEventNotificationController : MonoBehaviour
{
	public List<UINotificationAnchor> placements = new List<UINotificationAnchor>();
	/// <summary>
	/// Keyed by item id, so creating a notification twice for the same id throws on Add.
	/// </summary>
	public Dictionary<string, UIEventNotification> notifications = new Dictionary<string, UIEventNotification>();

	public void CreateNotification(SpecialEventItem item)
	{
		UIEventNotification notificationElementPrefab = item.GetNotificationElementPrefab();
		if (notificationElementPrefab == null) return;

		// An item without a prefab or without a matching anchor is skipped silently and is not
		// tracked.
		var anchorContainer = placements.Find(x => x.anchor == item.anchor);
		if (!anchorContainer) return;

		UIEventNotification eventNotification = Instantiate(notificationElementPrefab.gameObject, anchorContainer.root)
			.GetComponent<UIEventNotification>();

		// Assets are loaded before Init, so the element has them when it sets itself up from the
		// item.
		AssetReferenceUtils.LoadAssets(eventNotification.gameObject);

		notifications.Add(item.id, eventNotification);

		eventNotification.Init(item);
	}

	public void RemoveNotification(SpecialEventItem item)
	{
		// The indexer throws if no notification was created for this id.
		var notification = notifications[item.id];
		notifications.Remove(item.id);
		Destroy(notification.gameObject);
	}

	public void RemoveAllNotifications()
	{
		foreach (var eventNotification in notifications)
		{
			Destroy(eventNotification.Value.gameObject);
		}

		notifications.Clear();
	}

	public void HideNotifications()
	{
		for (int i = 0; i < placements.Count; i++)
		{
			var anchor = placements[i];

			if (anchor.anchorAnimation)
			{
				anchor.anchorAnimation.HideElement();
			}
		}
	}

	public void ShowNotifications()
	{
		for (int i = 0; i < placements.Count; i++)
		{
			var anchor = placements[i];

			if (anchor.anchorAnimation)
			{
				anchor.anchorAnimation.ShowElement();
			}
		}
	}
}
