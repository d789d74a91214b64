/*
 * Looks up special event items by id and hands out clones of them.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "SpecialEvent/SpecialEventSettings")]
public class SpecialEventSettings : ScriptableObject 
{
	[Expanded]
	public List<EventItem> items;

	public EventItem GetItem(string id)
	{
		var item = items.Find(x => x.id == id);
		if (item != null)
		{
			// Callers get a clone, so changing the returned object's own fields leaves the asset's
			// entry as it was.
			item = item.Clone() as EventItem;
		}

		return item;
	}

	public bool TryGetItem(string id, out EventItem item)
	{
		item = GetItem(id);
		if (item == null)
		{
			return false;
		}

		return true;
	}
}
