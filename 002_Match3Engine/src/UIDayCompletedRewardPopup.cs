/*
 * Reward popup for a completed day or training chapter. Opening builds one UI item per reward,
 * stacks the items in the gifts group and schedules the gift opening five seconds later. During
 * the close animation the rewards are applied and granted, the items are destroyed and the state
 * is reset for the next opening. Rewards come from the training controller's last products or from
 * a weighted random pack. The back button becomes interactable only after OnCompleteBattonReady
 * fires.
 */
using System.Collections.Generic;
using DG.Tweening;
using Training;
using UnityEngine;
using UnityEngine.UI;

public class UIDayCompletedRewardPopup : UIGiftPopup
{
	public bool IsPopupClosed => isClosed;
	[HideInInspector]
	public string chapter;
	[HideInInspector]
	public int day;

	[Header("DayCompletedRewardPopup")]
	public TMPro.TMP_Text titleText;

	[SerializeField] private Button _backButton;
	[SerializeField] private UIHorizontalGridLayout _giftRootLayout;

	public RewardParams analyticsRewardParams;

	private List<Products.Product> _products;
	[HideInInspector] public bool isTrainingReward;

	/// <summary>
	/// Drawn once from the "DayCompleteReward" pack and cached, so the list shown on open is the
	/// one granted on close. ResetGiftWindowData clears the cache, so the next opening draws again.
	/// </summary>
	public List<Products.Product> Products
	{
		get
		{
			if (_products != null)
			{
				return _products;
			}

			Products.ConstructedProductPack pack = MonoSingleton<GameController>.Instance.ProductsStorage.GetPack<Products.ConstructedProductPack>("DayCompleteReward");
			_products = pack.RandomWeightedPack;
			return _products;
		}
	}

	public List<Products.AnimalTrainingProduct> AnimalTrainingProducts
	{
		get { return MonoSingleton<TrainingController>.Instance.LastAnimalTrainingProducts; }
	}

	private List<UIBaseProduct> uiProductContainer = new List<UIBaseProduct>();

	private void SetTitleText()
	{
		if (isTrainingReward)
		{
			titleText.text = Language.Get("ChapterCompletedPopup.Title");
		}
		else
		{
			titleText.text = Language.Get("DayRewardPopup.DayComplete");
		}
	}

	public override void OpenWindow()
	{
		InvokeHelper.Invoke(() => { OpenGift(); },
			5.0f);
		// Both handlers remove themselves: the state handler on Closed and the button handler
		// after its first call.
		OnCurrentWindowState += OnWindowStateChange;
		OnCompleteBattonReady += BackButtonSet;

		SetTitleText();
		base.OpenWindow();

		if (isTrainingReward)
		{
			for (int i = 0; i < AnimalTrainingProducts.Count; i++)
			{
				// Items are created under giftsGroup, or under the popup itself when giftsGroup is
				// null.
				UIBaseProduct uiProduct = this.InstantiateClone(AnimalTrainingProducts[i].Source.GetUI(), giftsGroup ?? transform);
				uiProduct.Origin = AnimalTrainingProducts[i];
				uiProductContainer.Add(uiProduct);
			}
		}
		else
		{
			for (int i = 0; i < Products.Count; i++)
			{
				UIBaseProduct uiProduct = this.InstantiateClone(Products[i].Source.GetUI(), giftsGroup ?? transform);
				uiProduct.Origin = Products[i];
				uiProductContainer.Add(uiProduct);
			}
		}
		// Every child starts at the group origin; GiftAppearAnimation later tweens them to their
		// finish positions.
		foreach (Transform tr in giftsGroup)
		{
			tr.localPosition = Vector3.zero;
		}
		SetGiftIdle();
	}

	public override void OnEnable()
	{
		base.OnEnable();

		_giftRootLayout.spacing = new Vector2(190f, 0f);
	}

	public override void CloseWindow()
	{
		if (isClosed)
		{
			return;
		}
		// Callers receive Accepted on every close, whether it comes from the button or from
		// Escape.
		_callback(new PopupCallbackParameters {CallbackType = PopupCallbackType.Accepted});
		base.CloseWindow();
	}

	public override void TryCloseWindowByEscapeButton()
	{
		if (IsWindowCompletelyOpen())
		{
			CloseWindow();
		}
	}

	private void ResetGiftWindowData()
	{
		uiProductContainer.Clear();
		_products = null;
		isClosed = true;
		isTrainingReward = false;
		_backButton.interactable = false;
	}

	private void BackButtonSet()
	{
		_backButton.interactable = true;
		OnCompleteBattonReady -= BackButtonSet;
	}

	private void OnWindowStateChange(UIBaseWindow.WindowState state)
	{
		// Rewards are applied while the close animation plays, not after it. Training rewards only
		// get ApplyOnUI and are not used or tracked.
		if (state.Equals(WindowState.CloseAnimation))
		{
			for (int i = 0; i < uiProductContainer.Count; i++)
			{
				uiProductContainer[i].ApplyOnUI();
			}

			for (int i = 0; i < giftsGroup.childCount; i++)
			{
				Destroy(giftsGroup.GetChild(i).gameObject);
			}

			if (!isTrainingReward)
			{
				for (int i = 0; i < Products.Count; i++)
				{
					Products[i].Use();
					Products[i].Track();
					Products[i].TrackProductMovement("rewarded",
						Assets.Scripts.Quests.QuestSystem.Instance.CurrentChaperId, "location");
				}
			}

			// The reset also clears isTrainingReward, so it has to be set again before each
			// training-reward opening.
			ResetGiftWindowData();
		}
		else if (state.Equals(WindowState.Closed))
		{
			OnCurrentWindowState -= OnWindowStateChange;
		}
	}

	private Sequence dayCompleteOpenSequence;
	protected override void GiftAppearAnimation()
	{
		dayCompleteOpenSequence = DOTween.Sequence();

		dayCompleteOpenSequence.Append(giftsGroup.DOLocalMoveY(225.0f, 2.0f));
		for (int i = 0; i < giftsGroup.childCount; i++)
		{
			// These child tweens run outside the sequence, so Kill in RestoreGiftDefaults stops
			// only the group's rise. finishPosition needs an entry for every child.
			giftsGroup.GetChild(i).transform.DOLocalMove(_giftRootLayout.finishPosition[i], 2.0f);
		}
		dayCompleteOpenSequence.Play();
	}

	protected override void RestoreGiftDefaults()
	{
		dayCompleteOpenSequence.Kill();
		_giftRootLayout.spacing = new Vector2(190f, 0f);
		giftsGroup.localPosition = new Vector3(0, -75.0f);
		base.RestoreGiftDefaults();
	}
}
