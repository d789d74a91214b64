/*
 * Window shown when a match-3 level runs out of moves. SetData lists collection task progress and
 * picks a deal from the game settings by fail count, filling in the booster slots, moves bonus and
 * price; the buttons then act on that stored deal. Play spends the price for the deal's moves and
 * boosters, or opens the bank popup when the spend fails. Close counts a fail and passes control
 * to try-again handlers that receive the Exit path. The character animation is toggled on open, on
 * close and around the bank popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Cutscene;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Match3Engine;
using Match3Engine.Core.EventSystem;
using Debug = UnityEngine.Debug;

public class UIOutOfMovesWindow : UIBaseWindow
{
	public Transform TaskItemsContainer;
	public TMP_Text CoinsCount;
	public UIBoosterInFail MovesBooster;
	public RectTransform PlayButtonTransform;

	/// <summary>
	/// SetData clones this once per shown task into TaskItemsContainer.
	/// </summary>
	public UICollectTaskInfo TaskItemTemplate;
	/// <summary>
	/// Pluses and Boosters work as parallel arrays: slot i and plus i are shown together for the
	/// i-th offered booster.
	/// </summary>
	public GameObject[] Pluses;
	public UIBoosterInFail[] Boosters;

	public AssetBundleSprite BombIcon;
	public AssetBundleSprite DynamiteIcon;
	public AssetBundleSprite LightningIcon;
	public AssetBundleSprite HammerIcon;

	/// <summary>
	/// The deal chosen by the last SetData call; the button handlers read its price, moves and
	/// booster counts from here.
	/// </summary>
	private GameSettings.DealForFail _actualDeal;
	/// <summary>
	/// Booster counts taken from the deal, rebuilt on each SetData call.
	/// </summary>
	private Dictionary<BoosterType, int> _boostersData;

	[SerializeField]
	private UICharacterController characterAnimController;

	public override void OpenWindow()
	{
		base.OpenWindow();
		MonoSingleton<HUDController>.Instance.HideHUD();
		
		// Opening passes false here and CloseWindow passes true; ButtonPlayAction uses the same
		// pair around the bank popup.
		characterAnimController.OpenCloseProcess(false);
	}

	public override void CloseWindow()
	{
		// SetData rebuilds the task rows, so closing removes them and resets the coins text to
		// zero.
		foreach (Transform item in TaskItemsContainer)
		{
			Destroy(item.gameObject);
		}

		CoinsCount.text = "0";
		base.CloseWindow();
		
		characterAnimController.OpenCloseProcess(true);
	}

	public void SetFUEMode(bool fueMode)
	{
	}

	public UIOutOfMovesWindow SetData(List<CollectingTask> progress, int failNumber)
	{
		foreach (Transform item in TaskItemsContainer)
		{
			Destroy(item.gameObject);
		}

		foreach (CollectingTask item in progress)
		{
			// Tasks with a negative TargetId get no row.
			if (item.TargetId >= 0)
			{
				UICollectTaskInfo uICollectTaskInfo = Instantiate(TaskItemTemplate, TaskItemsContainer, false);
				uICollectTaskInfo.SetIcon(item.TargetId);
				uICollectTaskInfo.SetData(item.Collected, item.Need);
			}
		}

		GameSettings gameSettings = ResourceManager.GetGameSettings();
		if (gameSettings.failDeals != null)
		{
			// Fail counts beyond the table reuse its last deal: with three deals, a failNumber of
			// 5 clamps to 2, and a negative value clamps to 0.
			failNumber = Mathf.Clamp(failNumber, 0, gameSettings.failDeals.Length - 1);
			this._actualDeal = gameSettings.failDeals[failNumber];

			this._boostersData = new Dictionary<BoosterType, int>();
			this._boostersData.Add(BoosterType.Bomb, this._actualDeal.BombsCount);
			this._boostersData.Add(BoosterType.Dynamite, this._actualDeal.DynamiteCount);
			this._boostersData.Add(BoosterType.Hammer, this._actualDeal.HammerCount);
			this._boostersData.Add(BoosterType.Lightning, this._actualDeal.LightningCount);

			// All booster slots and pluses start hidden; only boosters with a positive count are
			// shown again below.
			for (int i = 0; i < this.Boosters.Count(); i++)
				this.Boosters[i].gameObject.SetActive(false);

			for (int i = 0; i < this.Boosters.Count(); i++)
				this.Pluses[i].gameObject.SetActive(false);

			// When the deal has zero moves, the label keeps its previous text.
			if (this._actualDeal.moves > 0)
				this.MovesBooster.Label.text = "+" + this._actualDeal.moves;

			int i2 = 0;
			// i2 counts only the boosters that are shown, so offered boosters fill the slots from
			// index 0 with no gaps. A count of 1 shows the icon with an empty label, and a count
			// of 3 shows 3.
			foreach (var booster in this._boostersData.Where(b => b.Value > 0))
			{
				UIBoosterInFail item = Boosters[i2];
				item.gameObject.SetActive(true);
				this.Pluses[i2].SetActive(true);
				item.Label.text = booster.Value > 1 ? booster.Value.ToString() : string.Empty;
				switch (booster.Key)
				{
					case BoosterType.Bomb:
						item.Image.sprite = BombIcon.GetSource();
						break;
					case BoosterType.Lightning:
						item.Image.sprite = LightningIcon.GetSource();
						break;
					case BoosterType.Dynamite:
						item.Image.sprite = DynamiteIcon.GetSource();
						break;
					case BoosterType.Hammer:
						item.Image.sprite = HammerIcon.GetSource();
						break;
				}

				i2++;
			}

			// A zero price leaves the coins text as it was, which is zero after CloseWindow.
			if (_actualDeal.price > 0)
				this.CoinsCount.text = _actualDeal.price.ToString();


			// This uses the clamped fail number: the first two deals preselect the moves booster,
			// and later deals deselect it.
			if (failNumber <= 1)
			{
				this.MovesBooster.Select();
			}
			else this.MovesBooster.Deselect();

		}

		// Returns the window so calls can be chained.
		return this;
	}

	/// <summary>
	/// Grants the stored deal's goods, logs the deal price as coins spent and closes the window; it
	/// does nothing when no GameController instance exists.
	/// </summary>
	public void ButtonAdvertisementAction()
	{
		if (MonoSingleton<GameController>.HasInstance)
		{
			ExtraBundle extraBundle = new ExtraBundle
			{
				MovesCount = _actualDeal.moves,
				BombsCount = _actualDeal.BombsCount,
				LightningCount = _actualDeal.LightningCount,
				DynamiteCount = _actualDeal.DynamiteCount,
				WarheadsCount = _actualDeal.WarheadsCount,
				HammerCount = _actualDeal.HammerCount,
			};
			MonoSingleton<SessionAssistant>.Instance.logic.ApplyGoods(extraBundle);
			TrackCoinsData trackCoinsData = new TrackCoinsData("OutOfMovesRefill",
				$"match3_{AnalyticsConstants.GetMatch3SourceTypeID(LevelLoadController.Match3Type.ToString()).ToLower()}",
				AnalyticsConstants.GetMatch3LevelSourceTypeId(LevelLoadController.Match3Type, LevelLoadController.LevelKey));
			MonoSingleton<AnalyticsController>.Instance.TrackCoinsSpent(_actualDeal.price, trackCoinsData);
			
			MonoSingleton<AnalyticsController>.Instance.analyticsDataCollector.productMovementData
				.SetData("coins", 
					_actualDeal.price, MonoSingleton<GameController>.Instance.GetCoins(), "spend", "out_of_moves", 
					AnalyticsConstants.GetMatch3LevelSourceTypeId(LevelLoadController.Match3Type, LevelLoadController.LevelKey));
			MonoSingleton<AnalyticsController>.Instance.ProductMovement();

			CloseWindow();
		}
	}

	/// <summary>
	/// Acts only while the window is visible and a GameController exists. When TrySpendCoins
	/// accepts the price, the deal's moves and boosters are applied, analytics record the spend
	/// with the balance read afterwards, the window closes and the refill is reported. Otherwise
	/// the bank popup opens.
	/// </summary>
	public void ButtonPlayAction()
	{
		if (IsWindowVisible())
		{
			if (MonoSingleton<GameController>.HasInstance)
			{
				if (MonoSingleton<GameController>.Instance.TrySpendCoins(_actualDeal.price))
				{
					ExtraBundle extraBundle = new ExtraBundle
					{
						MovesCount = _actualDeal.moves,
						BombsCount = _actualDeal.BombsCount,
						LightningCount = _actualDeal.LightningCount,
						DynamiteCount = _actualDeal.DynamiteCount,
						WarheadsCount = _actualDeal.WarheadsCount,
						HammerCount = _actualDeal.HammerCount,
					};

					MonoSingleton<SessionAssistant>.Instance.logic.ApplyGoods(extraBundle);
					TrackCoinsData trackCoinsData = new TrackCoinsData("OutOfMovesRefill",
						$"match3_{AnalyticsConstants.GetMatch3SourceTypeID(LevelLoadController.Match3Type.ToString()).ToLower()}",
						AnalyticsConstants.GetMatch3LevelSourceTypeId(LevelLoadController.Match3Type, LevelLoadController.LevelKey));
					MonoSingleton<AnalyticsController>.Instance.TrackCoinsSpent(_actualDeal.price, trackCoinsData);
					
					MonoSingleton<AnalyticsController>.Instance.analyticsDataCollector.productMovementData
						.SetData("coins", 
							_actualDeal.price, MonoSingleton<GameController>.Instance.GetCoins(), "spend", "out_of_moves", 
							AnalyticsConstants.GetMatch3LevelSourceTypeId(LevelLoadController.Match3Type, LevelLoadController.LevelKey));
					MonoSingleton<AnalyticsController>.Instance.ProductMovement();

					CloseWindow();

					MonoSingleton<SessionAssistant>.Instance.logic.AnalyticsCollector.OnTurnsRefill(_actualDeal);
				}
				else
				{
					// The character is switched as it is on close while the bank popup covers the
					// window, and switched back in the popup's callback.
					this.characterAnimController.OpenCloseProcess(true);

					UIBankPopup window = MonoSingleton<UIMainController>.Instance.GetWindow<UIBankPopup>("BankPopup");

					// The Default match-3 type maps to main, and any other type uses its own name
					// lowercased; an empty level key is sent as main.
					string tempId = LevelLoadController.Match3Type.ToString().Equals(Match3Type.Default.ToString())
						? "main" : LevelLoadController.Match3Type.ToString();
					window.OpenPopup($"match3_{tempId.ToLower()}", "out_of_moves", 
						!string.IsNullOrEmpty(LevelLoadController.LevelKey) ? LevelLoadController.LevelKey : "main",
						(x) =>
						{
							this.characterAnimController.OpenCloseProcess(false);

							return;
						});
				}
			}
		}
	}

	public void ButtonCloseAction()
	{
		if (IsWindowVisible())
		{
			// One more fail is stored for this level and type before any try-again handler runs.
			int match3Fails = MonoSingleton<GameController>.Instance.GetMatch3Fails(LevelLoadController.LevelKey, LevelLoadController.Match3Type) + 1;
			MonoSingleton<GameController>.Instance.SetMatch3Fails(LevelLoadController.LevelKey, LevelLoadController.Match3Type, match3Fails);
			
			// The queue is filtered by CanShow and calls Exit on a handler, passing Exit,
			// ForceExit and this window.
			EventManager.NotifyResponsibilityQueue<ITryAgainHandler>(x => x.CanShow(), 
				x => x.Exit(Exit, ForceExit, this), true);
		}
	}

	private void ForceExit()
	{
	}

	/// <summary>
	/// Fail path: records the failed level, ends the session, takes a heart and closes the window.
	/// It then either reopens the level's task window in try-again mode or quits the level.
	/// </summary>
	private void Exit()
	{
		MonoSingleton<SessionAssistant>.Instance.logic.TrackLevelFailed(false);
		MonoSingleton<SessionAssistant>.Instance.EndSession();

		MonoSingleton<GameController>.Instance.TrySubstractHeart();

		CloseWindow();

		if (MonoSingleton<SessionAssistant>.Instance.CanShowRestartLevelPopup())
		{
			var levelWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UIMatch3TaskWindow>("TasksForLevel");
			levelWindow.SetLevel(MonoSingleton<GameController>.Instance.GetMatch3Level());
			levelWindow.SetTryLevelAgain(true);

			levelWindow.OpenWindow();
		}
		else
		{
			MonoSingleton<GameController>.Instance.QuitMatch3Level();
		}
	}

	public override void TryCloseWindowByEscapeButton()
	{
		// Escape is ignored unless the window is completely open; ButtonCloseAction also runs its
		// own visibility check.
		if (IsWindowCompletelyOpen())
		{
			ButtonCloseAction();
		}
	}
}
