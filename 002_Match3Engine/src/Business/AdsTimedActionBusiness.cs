/*
 * Timed business item tied to advertising. Init stores the item's fields and, when an
 * AdvertisementManager exists, sets its play type to OnScene and overwrites the first timer entry
 * with the OnScene time from its settings. Ready reports availability only for built items. It
 * checks readiness by time for the MoPub source and by ad type otherwise, and looks up a
 * RandomGameObject under the building when ready.
 */
using UnityEngine;

namespace Business
{
	public class AdsTimedActionBusiness : TimedActionBusiness
	{
		public PlayType adsType;

		private RandomGameObject randomObject;

		public override void Init(string name, int[] time, State state, SoftCurrencyType currencyType, Sprite storeIcon)
		{
			this.name = name;
			this.time = time;
			this.state = state;
			this.currencyType = currencyType;
			this.storeIcon = storeIcon;
			
            if (MonoSingleton<AdvertisementManager>.HasInstance)
            {
                MonoSingleton<AdvertisementManager>.Instance.playType = PlayType.OnScene;
                // Writes into the array passed in, so the caller's array sees the new time too;
                // time needs at least one entry.
                this.time[0] = MonoSingleton<AdvertisementManager>.Instance.settings.GetTime(PlayType.OnScene);
            }

			InitPrefab();
		}

		public virtual void Action(string placement)
		{

		}

		/// <summary>
		/// By default the parameterless Action and CloudAction both reach Action with the
		/// Business_tab placement.
		/// </summary>
		public override void Action()
		{
			Action("Business_tab");
		}

		protected virtual void OnAccepted(PopupCallbackParameters param, string placement)
		{

		}

		protected virtual void OnRewardedComplete(PlayType playType)
		{

		}

		void FindBanner()
		{
			// Searches only while no banner is cached and a building is set.
			if (!randomObject)
			{
				if (businessBuilding)
				{
					randomObject = businessBuilding.GetComponentInChildren<RandomGameObject>();
				}
			}
		}

		public override bool Ready()
		{
			if (state == State.Built)
			{
			    if (MonoSingleton<AdvertisementManager>.Instance.settings.Source == AdvertisementSource.MoPub)
			    {
			        if (MonoSingleton<AdvertisementManager>.Instance.IsReadyByTime(adsType))
			        {
			            FindBanner();
			            return true;
			        }

			        return false;
			    }

                if (MonoSingleton<AdvertisementManager>.Instance.IsReadyByType(adsType))
			    {
			        FindBanner();
			        return true;
			    }
			}
			return false;
		}

		public override string GetCloudInfo()
		{
			return string.Empty;
		}

		public override void CloudAction()
		{
			Action();
		}
	}
}
