/*
 * Victory window for a match-3 level. SetData chooses which end buttons to show and builds the
 * reward items. A continue or next-level press starts RewardAnimationsRoutine, which plays the
 * pseudo reward, flies each currency to the HUD and processes any special-event reward, then saves
 * and calls back. Both callbacks go through CompleteLevel, which closes the window and stops
 * coroutines and tweens. After that, continue opens a booster-unlock popup or quits, and
 * next-level opens the next level's task window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Match3Engine;
using UnityEngine;
using UnityEngine.UI;

public class UILevelCompleteWindow : UIBaseWindow
{
	public TMPro.TMP_Text LevelNum;
	public TMPro.TMP_Text CoinsCount;

	public GameObject CoinPrefab;
	public GameObject KeyPrefab;

	public UICurrencyItem templateReward;
	public UIPseudoRewardItem templateTrainingReward;
	public UIPseudoRewardItem templatePuzzleReward;
	/// <summary>
	/// Set from outside through SetEventUIReward; processed after the currency rewards, then
	/// cleared.
	/// </summary>
	private UIPseudoRewardItem _specialEventUIReawrdItem;
	private UIPseudoRewardItem currentPseudoReward;

	private int _coinsCount;
	private int _starsCount;

	/// <summary>
	/// False on opening and set true once progress is saved, so CompleteLevel saves only when the
	/// reward routine has not.
	/// </summary>
	private bool _applyProgress;
	private bool closed;
	/// <summary>
	/// Set when the reward routine starts and reset by SetData; it blocks repeated continue
	/// presses.
	/// </summary>
	private bool isAnimationPlayed;
	private UIBoosterUnlockedWindow unlockBoosterWindow;

	public RectTransform rewardContainer;
	public LayoutGroup rewardGroup;
	public RectTransform buttonBlock;

	[SerializeField]
	private UICharacterController characterAnimController;

	/// <summary>
	/// levelRewardsData and uiRewardsData are parallel: entry i of one is drawn by entry i of the
	/// other, because CreateUIRewards builds them in the same order.
	/// </summary>
	protected List<Match3Level.LevelReward> levelRewardsData = new List<Match3Level.LevelReward>();
	protected List<UICurrencyItem> uiRewardsData = new List<UICurrencyItem>();
	private List<Tween> _startedTweens = new List<Tween>();

	public GameObject quitButton;
	public GameObject playButton;
	public GameObject continueButton;
	public GameObject receiveButton;

	public GameObject[] closedObject;
	/// <summary>
	/// Caps how many icons fly for one reward, however large its count.
	/// </summary>
	const int MAX_REWARD_FLY_ITEMS = 10;

	public override void OpenWindow()
	{
		base.OpenWindow();

		_applyProgress = false;

		// Resets the button block to its resting place, because a button press slides it to y
		// -1000 and hides it.
		buttonBlock.localPosition = new Vector3(30, -475, 0);
		buttonBlock.gameObject.SetActive(true);
		if (ResourceManager.GetGameSettings().UseNextButtonInMatch3)
		{
			MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.WaitForReapply = false;
		}
		MonoSingleton<HUDController>.Instance.HideHUD();
		MonoSingleton<HUDController>.Instance.ShowInventory();
		MonoSingleton<HUDController>.Instance.DisableButtons();
		AudioAssistant.ShotWithFadeMusic("YouWin", 0.5f, 3f, -3f);
		characterAnimController.OpenCloseProcess(false);
	}

	private IEnumerator RewardAnimationsRoutine(Action closeCallback = null)
	{
		isAnimationPlayed = true;
		if (currentPseudoReward != null)
		{
			yield return currentPseudoReward.ProcessReward();
		}
		for (int i = 0; i < levelRewardsData.Count; i++)
		{
			var data = levelRewardsData[i];
			var uiData = uiRewardsData[i];

			var type = data.type;
			var count = data.count;
			// The count starts from the HUD total minus the first reward of this type. With 150
			// coins held and a 50 coin reward, the HUD text runs from 100 to 150 after a
			// one-second delay.
			var oldCurrenncyCount = MonoSingleton<GameController>.Instance.GetCurrency(type) - levelRewardsData.Find(x => x.type.Equals(type)).count;
			// The number of icons and the timing scale with the count, up to the cap: 3 coins fly
			// 3 icons over 0.3 s, and 25 coins fly 10 icons over 1 s.
			var flyCount = (count <= MAX_REWARD_FLY_ITEMS) ? count : MAX_REWARD_FLY_ITEMS;
			var duration = flyCount * 0.1f;

			var currencyCoinsItem = MonoSingleton<HUDController>.Instance.currencyController.GetCurrencyItem(type);

			// The list is replaced for each reward, so StopAllTweens reaches only the tweens of
			// the reward in progress.
			_startedTweens = new List<Tween>();
			_startedTweens.Add(DOTween.To(() => oldCurrenncyCount, x =>
			{
				currencyCoinsItem.SetText(x.ToString());
			}, oldCurrenncyCount + count, duration).SetEase(Ease.Linear).SetDelay(1));

			// Only coin rewards count their own label down to zero while the HUD counts up.
			if (type.Equals(SoftCurrencyType.Coins))
			{
                _startedTweens.Add(DOTween.To(() => count, x =>
                {
                    uiData.SetText(x.ToString());
                }, 0, duration).SetEase(Ease.Linear));
			}

			var uiCurrencyPosition = (Vector2)currencyCoinsItem.GetIconTransform().position;

			for (int j = 0; j < flyCount; j++)
			{
				// Each flying icon is a clone of the reward item, moved to the window root as last
				// sibling so it draws on top, and destroyed after one second.
				var newCurrencyItem = this.InstantiateClone(uiData, Sibling.SetAsLastSibling);
				newCurrencyItem.text.enabled = false;
				newCurrencyItem.transform.SetParent(this.transform);
				newCurrencyItem.transform.SetAsLastSibling();

                if (type == SoftCurrencyType.Energy)
                {
                    AddParticles(newCurrencyItem.transform, "Clock_energy_effect");
                }

                newCurrencyItem.FlyToPoint(uiCurrencyPosition, currencyCoinsItem.currencyImage.rectTransform.sizeDelta, new Vector2(0.8f, 1f), 1);
				Destroy(newCurrencyItem.gameObject, 1);
				AudioAssistant.Shot("CoinsAdd");
				yield return new WaitForSeconds(0.1f);
			}
			
			// Hides the reward's own icon once its clones have flown; for energy, the glow effect
			// is swapped for the finish effect.
			uiRewardsData[i].currencyImage.enabled = false;
			if (type == SoftCurrencyType.Energy)
			{
				RemoveParticles(uiRewardsData[i].transform, "Clock_Ray_glow");
				AddParticles(uiRewardsData[i].transform, "Clock_Ray_glow_finish");
			}

			yield return new WaitForSeconds(1);
		}
		if(_specialEventUIReawrdItem != null)
		{
			yield return _specialEventUIReawrdItem.ProcessReward();
			_specialEventUIReawrdItem = null;
		}
		
		// Saving before the callback means the CompleteLevel it triggers does not save a second
		// time.
		_applyProgress = true;
		MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.SaveAll(true);
		EventHelper.SafeCall(closeCallback);
		if (closeCallback == null)
		{
			CompleteLevelAction();
		}
	}

	public override void CloseWindow()
	{
		base.CloseWindow();
		characterAnimController.OpenCloseProcess(true);
	}

	private void LoadToNextLevelAction()
	{
		CompleteLevel();
		LoadNextLevel();
	}

	/// <summary>
	/// Quits right away unless a booster-unlock popup opens; in that case quitting happens in the
	/// popup's callback.
	/// </summary>
	private void CompleteLevelAction()
	{
		CompleteLevel();
        if(!TryOpenUnlockBoosterPopup((callback) => { ButtonQuitMatch3Action(); }))
		{
			ButtonQuitMatch3Action();
		}
	}

	#region UI RELATED
	/// <summary>
	/// The training and puzzle flags give the same layout: play below the max level and receive at
	/// it. The plain next-button flag shows quit at the max level and play otherwise. With no flag
	/// set, only continue shows.
	/// </summary>
	private void ChooseContinueButton()
	{
		bool isMaxLevel = MonoSingleton<Match3Engine.LevelLoadController>.Instance.CheckMaxLevel();
		if (ResourceManager.GetGameSettings().UseNextButtonInMatch3InTraining)
		{
			SetContinueButton(false, !isMaxLevel, false, isMaxLevel);
		}
		else if(ResourceManager.GetGameSettings().UseNextButtonInMatch3InPuzzle)
		{
			SetContinueButton(false, !isMaxLevel, false, isMaxLevel);
		}
		else if (ResourceManager.GetGameSettings().UseNextButtonInMatch3)
		{
			SetContinueButton(isMaxLevel, !isMaxLevel, false, false);
		}
		else
		{
			SetContinueButton(false, false, true, false);
		}
	}

	private void SetContinueButton(bool activeQuitButton, bool activePlayButton, bool activeContinueButton, bool activeReceiveButton)
	{
		quitButton.SetActive(activeQuitButton);
		playButton.SetActive(activePlayButton);
		continueButton.SetActive(activeContinueButton);
		receiveButton.SetActive(activeReceiveButton);
	}

	private void CreateUIRewards()
	{
		if (Match3Engine.LevelLoadController.Match3Type == Match3Engine.Match3Type.Training)
		{
			var newPseudoReward = this.InstantiateClone(templateTrainingReward, Sibling.SetAsLastSibling);
			InitPseudoReward(newPseudoReward);
		}
		else if (Match3Engine.LevelLoadController.Match3Type == Match3Engine.Match3Type.Puzzle)
		{
			var newPseudoReward = this.InstantiateClone(templatePuzzleReward, Sibling.SetAsLastSibling);
			InitPseudoReward(newPseudoReward);
		}
		for (int i = 0; i < levelRewardsData.Count; i++)
		{
			var data = levelRewardsData[i];
			var newReward = this.InstantiateClone(templateReward, Sibling.SetAsLastSibling);
			newReward.SetType(data.type);
			// A count of 0 or 1 shows no number, only the icon.
			newReward.SetText(data.count <= 1 ? string.Empty : data.count.ToString());

			if (data.type == SoftCurrencyType.Energy)
			{
				AddParticles(newReward.transform, "Clock_Ray_glow");
			}
			uiRewardsData.Add(newReward);
		}
	}

	private void InitPseudoReward(UIPseudoRewardItem reward)
	{
		currentPseudoReward = reward;
		currentPseudoReward.SetRewardImage();
		currentPseudoReward.SetIdleRewardAnim();
	}

	/// <summary>
	/// Destroys the items from an earlier SetData so rewards do not pile up when the window is
	/// reused.
	/// </summary>
	private void ClearUIRewards()
	{
		for (int i = 0; i < uiRewardsData.Count; i++)
		{
			Destroy(uiRewardsData[i].gameObject);
		}
		uiRewardsData.Clear();
		if (currentPseudoReward != null)
		{
			Destroy(currentPseudoReward.gameObject);
		}
	}

	/// <summary>
	/// Must run before a button press, because the reward routine reads the lists built here.
	/// </summary>
	public void SetData(List<Match3Level.LevelReward> rewardsData)
	{
		isAnimationPlayed = false;
		ChooseContinueButton();
		LevelNum.text = Language.Get("CompleteLevel", "Match3");
		levelRewardsData = rewardsData;
		
		ClearUIRewards();
		CreateUIRewards();
	}

	public void ButtonContinueAction()
	{
		// Runs only while the window is visible and only once per SetData; the button block then
		// slides down and is hidden.
		if (IsWindowVisible() && (!isAnimationPlayed))
		{
			StartCoroutine(RewardAnimationsRoutine(CompleteLevelAction));
			buttonBlock.DOLocalMoveY(-1000, 0.4f).SetEase(Ease.InOutBack).OnComplete(() => buttonBlock.gameObject.SetActive(false));
		}
	}

	public void ButtonNextLevelAction()
	{
		if (IsWindowVisible())
		{
			StartCoroutine(RewardAnimationsRoutine(LoadToNextLevelAction));
			buttonBlock.DOLocalMoveY(-1000, 0.4f).SetEase(Ease.InOutBack).OnComplete(() => buttonBlock.gameObject.SetActive(false));
		}
	}

	public void LoadNextLevel()
	{
		// The level number is advanced before the task window opens, so the window shows the
		// following level.
		Match3Engine.LevelLoadController.SetCurrentLevelNum(Match3Engine.LevelLoadController.CurrentLevel + 1);
		var window = MonoSingleton<UIMainController>.Instance.GetWindow<UIMatch3TaskWindow>("TasksForLevel");
		window.OpenWindow();
		window.SetData(true);
	}

	public void ButtonQuitMatch3Action()
	{
		MonoSingleton<GameController>.Instance.QuitMatch3Level();
	}
	#endregion

	/// <summary>
	/// Returns false when no booster is newly unlocked or when the level type is not Level; only
	/// then does the caller quit at once.
	/// </summary>
	private bool TryOpenUnlockBoosterPopup(Action<PopupCallbackParameters> action)
	{
		BoosterType boosterType;
		if(MonoSingleton<GameController>.Instance.BoostersSettings.IsNewBoosterUnlocked(MonoSingleton<GameController>.Instance.GetMatch3Level(), out boosterType))
		{
			if (Match3Engine.LevelLoadController.Match3Type != Match3Engine.Match3Type.Level)
				return false;
			MonoSingleton<Achievements>.Instance.BoosterUnlocked(boosterType);
			unlockBoosterWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UIBoosterUnlockedWindow>("BoosterUnlocked");
			unlockBoosterWindow.SetData(boosterType);
			unlockBoosterWindow.OpenPopup(action, false);
			return true;
		}
		return false;
	}

	private void StopAllTweens()
	{
		if (_startedTweens != null)
		{
			for (int i = 0; i < _startedTweens.Count; i++)
			{
				Tween t = _startedTweens[i];
				if (t != null)
				{
					// Kill(false) stops each tween where it is, without jumping to its end value.
					t.Kill(false);
				}
			}

			_startedTweens = null;
		}
	}

	private void CompleteLevel()
	{
		if (MonoSingleton<GameController>.HasInstance)
		{
			CloseWindow();

			if (!_applyProgress)
			{
				_applyProgress = true;
				MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.SaveAll(true);
			}

			// This also stops the reward routine, including when CompleteLevel runs from that
			// routine's own callback.
			StopAllCoroutines();
			StopAllTweens();
		}

		
	}

	public override void TryCloseWindowByEscapeButton()
	{
		ButtonContinueAction();
	}

	private void AddParticles(Transform target, string effectName)
	{
		// Takes an effect from the content pool and attaches it to the target at its origin with
		// unit scale.
		var particles = ContentAssistant.main.GetItem(effectName);
		particles.transform.parent = target;
		particles.transform.localPosition = Vector3.zero;
		particles.transform.localScale = Vector3.one;
	}

	private void RemoveParticles(Transform target, string effectName, bool isInstanciated = true)
	{
		if (isInstanciated)
		{
			// Unity names instantiated copies with a "(Clone)" suffix, so the name is matched with
			// that suffix, and every matching child is destroyed.
			effectName += "(Clone)";
		}
		foreach (Transform child in target)
		{
			if (child.name == effectName)
			{
				Destroy(child.gameObject);
			}
		}
	}

	public void SetEventUIReward(UIPseudoRewardItem rewardItem)
    {
		_specialEventUIReawrdItem = rewardItem;
	}
}
