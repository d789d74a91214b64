/*
 * Timed business item whose Init copies the name, timer values, state, currency type and store
 * icon before building its prefab; it reports no cloud info.
 */
using System;
using UnityEngine;

namespace Business
{
	public class TimedActionBusiness : TimedBusinessItem
	{
		public virtual void Init(string name, int[] time, State state, SoftCurrencyType currencyType, Sprite storeIcon)
		{
			this.name = name;
			this.time = time;
			this.state = state;
			this.currencyType = currencyType;
			this.storeIcon = storeIcon;
			
			InitPrefab();
		}

		public override void Action()
		{
			base.Action();
		}

		public override string GetCloudInfo()
		{
			return string.Empty;
		}

		public override void CloudAction()
		{
			base.CloudAction();
		}
	}
}
