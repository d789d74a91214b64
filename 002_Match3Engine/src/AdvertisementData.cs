/*
 * Carries the advertisement manager's list of play types and times in and out of the save. Update
 * takes the manager's list, and Apply hands a non-empty saved list back, then lets the manager
 * fill defaults if needed.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class AdvertisementData : BaseData
{
	[Serializable]
	public struct SAdvertisement
	{
		public PlayType playType;

		public int time;
	}

	public List<SAdvertisement> advertisements = new List<SAdvertisement>();

	/// <summary>
	/// Takes the manager's list reference, not a copy, so later changes to that list show up here
	/// too.
	/// </summary>
	public override void Update()
	{
		advertisements = MonoSingleton<AdvertisementManager>.Instance.advertisements;
	}

	public override void Apply()
	{
		// Loading can run before the manager exists, and then there is nothing to restore into.
		if (!MonoSingleton<AdvertisementManager>.HasInstance)
		{
			return;
		}
		// An empty saved list would wipe the manager's entries, so the manager keeps its own list
		// in that case.
		if (advertisements.Count > 0)
		{
			MonoSingleton<AdvertisementManager>.Instance.advertisements = advertisements;
		}
		// Runs after the saved list is handed over, so defaults are added only when the manager
		// still reports itself unfilled.
		if (!MonoSingleton<AdvertisementManager>.Instance.isFilled)
		{
			MonoSingleton<AdvertisementManager>.Instance.FillDefaultList();
		}
	}
}
