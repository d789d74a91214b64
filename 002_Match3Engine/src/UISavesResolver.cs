/*
 * Popup that shows local and server level and coins and lets the player pick a save through a
 * second confirmation popup. SavesConflictResolver fills the four texts and sets SelectCallBack.
 * Each Select method wires the confirm button to report the choice (true for current, false for
 * server) and close both windows. Opening and closing the window each snapshot the local level and
 * currency, and on close the pair is sent to analytics as unsync data.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class UISavesResolver : UIPopupWindow
{
	public TMP_Text currentLevelText;

	public TMP_Text currentCoinsText;

	public TMP_Text serverLevelText;

	public TMP_Text serverCoinsText;

	public Action<bool> SelectCallBack;

	public UIAskForSavesResolvePopup askForSavesResolvePopup;

	private int levelIdOld;

	private int levelIdNew;

	private Dictionary<int, int> currencyOld;

	private Dictionary<int, int> currencyNew;

	private bool isDepositor;

	public void SelectCurrentGame()
	{
		// The listener calls SelectCallBack before CloseWindow, so the chosen resolution runs
		// before the closing snapshot is taken.
		this.askForSavesResolvePopup.selectButton.onClick.AddListener(delegate()
		{
			this.SelectCallBack(true);
			this.askForSavesResolvePopup.CloseWindow();
			this.CloseWindow();
		});
		// The confirm popup shows the values already displayed in this window's texts.
		this.askForSavesResolvePopup.ActivateSavePanelLocal(true, this.currentCoinsText.text, this.currentLevelText.text);
		this.askForSavesResolvePopup.gameObject.SetActive(true);
		this.askForSavesResolvePopup.OpenWindow();
	}

	public void SelectServerSaves()
	{
		this.askForSavesResolvePopup.selectButton.onClick.AddListener(delegate()
		{
			this.SelectCallBack(false);
			this.askForSavesResolvePopup.CloseWindow();
			this.CloseWindow();
		});
		this.askForSavesResolvePopup.ActivateSavePanelServer(true, this.serverCoinsText.text, this.serverLevelText.text);
		this.askForSavesResolvePopup.gameObject.SetActive(true);
		this.askForSavesResolvePopup.OpenWindow();
	}

	public override void OpenWindow()
	{
		base.OpenWindow();
		// Snapshot before resolving; the currency dictionary is copied, so later progress changes
		// do not alter it.
		this.levelIdOld = GlobalStorageController.Instance.LocalStorage.GetLocalSaves().progressData.Match3Level;
		this.currencyOld = new Dictionary<int, int>(GlobalStorageController.Instance.LocalStorage.GetLocalSaves().progressData.Currency);
	}

	public override void CloseWindow()
	{
		base.CloseWindow();
		// Read after the choice was applied, so old and new values show what the resolution
		// changed.
		this.levelIdNew = GlobalStorageController.Instance.LocalStorage.GetLocalSaves().progressData.Match3Level;
		this.currencyNew = new Dictionary<int, int>(GlobalStorageController.Instance.LocalStorage.GetLocalSaves().progressData.Currency);
		this.isDepositor = GlobalStorageController.Instance.LocalStorage.GetLocalSaves().iapData.IAPHistory.IsDepositor();
		// Tracking is skipped when no AnalyticsController instance exists.
		if (MonoSingleton<AnalyticsController>.HasInstance)
		{
			TrackUnsyncData trackUnsyncData = new TrackUnsyncData
			{
				levelIdNew = this.levelIdNew,
				levelIdOld = this.levelIdOld,
				currencyNew = this.currencyNew,
				currencyOld = this.currencyOld,
				isDepositor = this.isDepositor
			};
			MonoSingleton<AnalyticsController>.Instance.TrackUnsync(trackUnsyncData);
		}
	}
}
