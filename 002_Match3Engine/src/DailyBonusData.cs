/*
 * Copies the daily bonus controller's day, last time and index list into this object on Update and
 * back on Apply, and does nothing when no controller instance exists.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class DailyBonusData : BaseData
{
	public int day;

	public int lastTime;

	public List<int> index = new List<int>();

	public override void Apply()
	{
		if (MonoSingleton<DailyBonusController>.HasInstance)
		{
			DailyBonusController instance = MonoSingleton<DailyBonusController>.Instance;
			instance.day = this.day;
			instance.lastTime = this.lastTime;
			// The list reference is shared, not copied, so later changes on either side appear in
			// both.
			instance.index = this.index;
		}
	}

	public override void Update()
	{
		if (MonoSingleton<DailyBonusController>.HasInstance)
		{
			DailyBonusController instance = MonoSingleton<DailyBonusController>.Instance;
			this.day = instance.day;
			this.lastTime = instance.lastTime;
			this.index = instance.index;
		}
	}
}
