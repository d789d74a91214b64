/*
 * Copies the build manager's business items into a serializable list and writes that list back
 * onto the live items. Update rebuilds the list from each item's name, state and level, and also
 * takes the start time and reward counter when the item is of the matching timed type. Apply
 * restores those same fields onto the live items.
 */
using System;
using System.Collections.Generic;
using Business;
using UnityEngine;

[Serializable]
public class BusinessData : BaseData
{
	[Serializable]
	public struct BusinessItem
	{
		public string name;

		public Business.BusinessItem.State state;

		public int startTime;

		public int counter;

		public int day;

		public int level;
	}

	public List<BusinessData.BusinessItem> business = new List<BusinessData.BusinessItem>();

	public override void Update()
	{
		base.Update();
		// The list is cleared first, so each Update replaces the snapshot instead of appending to
		// it.
		this.business.Clear();
		BuildManager buildManager = MonoSingleton<GameController>.Instance.BuildManager;
		foreach (Business.BusinessItem businessItem in MonoSingleton<GameController>.Instance.BuildManager.items)
		{
			BusinessData.BusinessItem item = default(BusinessData.BusinessItem);
			item.name = businessItem.name;
			item.state = businessItem.state;
			item.level = businessItem.level;
			if (businessItem is TimedBusinessItem)
			{
				item.startTime = ((TimedBusinessItem)businessItem).startTime;
			}
			// The two type checks are independent, so an item that is both types gets both fields.
			if (businessItem is TimedRewardBusinessItem)
			{
				item.counter = ((TimedRewardBusinessItem)businessItem).counter;
			}
			this.business.Add(item);
		}
	}

	public override void Apply()
	{
		base.Apply();
		// Apply changes nothing if the build manager or its item list is not yet available.
		if (MonoSingleton<GameController>.Instance.BuildManager == null)
		{
			return;
		}
		if (MonoSingleton<GameController>.Instance.BuildManager.items == null)
		{
			return;
		}
		foreach (BusinessData.BusinessItem current in this.business)
		{
			// Saved entries are matched by name, and an entry with no live item of that name is
			// skipped.
			Business.BusinessItem itemWithName = MonoSingleton<GameController>.Instance.BuildManager.GetItemWithName(current.name);
			if (itemWithName != null)
			{
				itemWithName.state = current.state;
				itemWithName.level = current.level;
				if (itemWithName is TimedBusinessItem)
				{
					((TimedBusinessItem)itemWithName).startTime = current.startTime;
				}
				if (itemWithName is TimedRewardBusinessItem)
				{
					((TimedRewardBusinessItem)itemWithName).counter = current.counter;
				}
			}
		}
	}
}
