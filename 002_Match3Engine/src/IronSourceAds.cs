/*
 * Connects the IronSource SDK's rewarded video to the IAdvertisement interface. Init has to run
 * before the other calls. It starts the agent with the app key, sets the device identifier as the
 * user id, creates an event receiver if none exists, and subscribes to the reward, show-failure
 * and close events. Each of those handlers passes its outcome on to AdvertisementManager.Instance.
 * IsReady and both Show overloads call straight through to the agent.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;

public class IronSourceAds: IAdvertisement
    {
        #region Adinitialising
        string appKey;
        public IronSourceEvents ironSourceEventManager;
         
        public IronSourceAds ()
        {
           
        }
        
        public void Init()
        {
				appKey = "YOUR_IRONSOURCE_APP_KEY";
				Debug.LogError("Init Iron Source:" +appKey);
            IronSource.Agent.init(appKey);
				IronSource.Agent.setUserId(SystemInfo.deviceUniqueIdentifier);
				// The receiver is created only once, and DontDestroyOnLoad keeps it alive across
				// scene loads so callbacks still arrive after a scene change.
				if(!ironSourceEventManager)
				{
					ironSourceEventManager = new GameObject().AddComponent<IronSourceEvents>();
					UnityEngine.Object.DontDestroyOnLoad(ironSourceEventManager.gameObject);
				}
				// These are static events, so each further Init call adds another subscription and
				// each outcome is then forwarded once per call.
				IronSourceEvents.onRewardedVideoAdRewardedEvent += IronSourceEvents_onRewardedVideoAdRewardedEvent;
				IronSourceEvents.onRewardedVideoAdShowFailedEvent+= IronSourceEvents_onRewardedVideoAdShowFailedEvent;
				IronSourceEvents.onRewardedVideoAdClosedEvent+= IronSourceEvents_onRewardedVideoAdClosedEvent;
        }

		private void IronSourceEvents_onRewardedVideoAdClosedEvent ()
		{
			AdvertisementManager.Instance.OnRewardedAdClose();
		}
		private void IronSourceEvents_onRewardedVideoAdShowFailedEvent (IronSourceError obj)
		{
			AdvertisementManager.Instance.OnRewardedFailed();
		}
		private void IronSourceEvents_onRewardedVideoAdRewardedEvent (IronSourcePlacement obj)
		{
			AdvertisementManager.Instance.OnRewardedCompleted();
		}

		#endregion
		/// <summary>
		/// Reports the agent's general rewarded-video availability and does not use the placement
		/// argument.
		/// </summary>
		public bool IsReady(string placement)
		{
			return IronSource.Agent.isRewardedVideoAvailable();
		}

			

		public void Show ()
		{
			IronSource.Agent.showRewardedVideo();
		}

		public void Show (string placement)
		{
			IronSource.Agent.showRewardedVideo(placement);
		}

		public void CacheVideo(string placement = "rewardedVideo")
		{
		}
	}
