/*
 * Shows a rewarded-ad entry in the quest journal. A click is ignored while any quest is started or
 * the quest layout tween is playing. Otherwise a reachability check runs: if CheckReachability
 * returns true, the shared wait window toggles on now and toggles again when the result arrives;
 * if it returns false, the lost-connection popup opens. On a positive result the journal marks a
 * quest as started, shows the ad with or without the container's placement, and opens the
 * journal's last tab. A completed reward destroys the element and removes it from the container.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAdsJournalElement : MonoBehaviour
{
	private bool _withPlacement;

	public PlayType playType { get { return ParentWindow.questsContainer.adsType; } }
	public string placement { get { return ParentWindow.questsContainer.adsPlacement; } }
	public UIQuestJournal ParentWindow { get; set; }

	private void Start()
	{
		// Subscribed here and removed in OnDestroy; the HasInstance check there skips the
		// unsubscribe once the manager is gone.
		AdvertisementManager.Instance.OnRewardComplete += OnCompleteVideo;
	}

	private void OnEnable()
	{
		// Moves the element after its siblings on every enable, so it sits at the end of the quest
		// list.
		transform.SetAsLastSibling();
	}

	private void OnDestroy()
	{
		if (AdvertisementManager.HasInstance)
			AdvertisementManager.Instance.OnRewardComplete -= OnCompleteVideo;
	}

	public void OnShowButtonClick(bool withPlacement)
	{
		if (ParentWindow.isAnyQuestStarted || ParentWindow.questsContainer.layoutControll.tweenIsPlaying)
			return;

		// Kept in a field because the choice is read later in OnButtonClickResult, which runs from
		// the reachability callback.
		_withPlacement = withPlacement;

		var reachability = new InternetReachabilityCheck(1f, 3f, OnButtonClickResult, "8.8.8.8");

		var needInit = reachability.CheckReachability(true);

		if (needInit)
		{
			SwitchWaitLoadingWindow(true);
			// Added after the window opens, so the same toggle runs again with the result.
			// SwitchWaitLoadingWindow ignores its argument and only flips the window's open state,
			// so this second call closes it.
			reachability.resultCallback += SwitchWaitLoadingWindow;
		}
		else			
			ShowLostConnectionPopup();
			
	}

	private void OnButtonClickResult(bool result)
	{
		if (result)
		{
			// Set before the ad shows, so the guard in OnShowButtonClick rejects further clicks.
			ParentWindow.isAnyQuestStarted = true;

			if (_withPlacement)
				AdvertisementManager.Instance.Show(playType, placement);
			else
				AdvertisementManager.Instance.Show(playType);

			var journalWindow = ParentWindow.parentWindow as UIQuestJournalWindow;
		
			if (journalWindow != null)
			{
				journalWindow.OpenLastTab();
			}
		}
	}

	private void OnCompleteVideo()
	{
		// Unity defers Destroy to the end of the frame, so the container call below still runs
		// with ParentWindow intact.
		Destroy(gameObject);
		ParentWindow.questsContainer.RemoveAdsElement();
	}

	private void SwitchWaitLoadingWindow(bool callbackArg)
	{
		var LoadingWindow = MonoSingleton<UIMainController>.Instance.GetWindow("WaitBackgroundWindow");
		if (LoadingWindow.IsWindowCompletelyClosed())
		{
			LoadingWindow.OpenWindow();
		}
		else
		{
			LoadingWindow.CloseWindow();
		}
	}

	private void ShowLostConnectionPopup()
	{
		var popup = MonoSingleton<UIMainController>.Instance.GetWindow<UILostConnectionPopup>("LostConnection");
		popup.OpenPopupWaitForIAPInitialized(x => { });
	}
}
