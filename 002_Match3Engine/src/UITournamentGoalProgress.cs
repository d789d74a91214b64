/*
 * Shows progress toward the first tournament's personal goal in a sub-window with a one-part
 * progress bar and a reward chest. Init runs once and builds the bar and chest only when a goal
 * exists. Opening needs an available goal and, when match3Dependent, active tournament logic. Once
 * the window has opened, the bar animates to the current progress and a completed goal sends its
 * chest to the parent level-complete window. This window closes itself when its parent closes.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UITournamentGoalProgress : UIEventWindow 
{
	[Header("GoalProgress")]
	public GoalSpriteResource spriteResource;
	public Image[] goalView;
	public TMP_Text progressText;
	public GameObject forceGiftSendBlock;
	public RectTransform centerPlacement;
	public RectTransform productsRoot;

	public bool match3Dependent = false;

	bool AwailiableByLogic
	{
		get
		{
			if (!match3Dependent)
			{
				return true;
			}

			return match3Dependent && tournamentItem.IsLogicActive;
		}
	}

	[SerializeField]
	protected UIAnimatedSendingChest animatedChest;
	[SerializeField]
	protected UIChest uiChest;
	[SerializeField]
	protected UIProgressBarWithCustomParts progressBar;

	TournamentEventItem tournamentItem;
	TournamentPart tournamentPart;

	private const int SINGLE_GIFT_PLACEMENT = 0;

	private bool inited;

	public override void Init(SpecialEventItem item) 
	{
		if (inited)
		{
			return;
		}

		tournamentItem = item as TournamentEventItem;
		tournamentPart = tournamentItem.GetFirstTournament();
		if (tournamentPart.tournamentGoal != null)
		{
			// The bar must be built before SetupGiftItem, because the chest is placed in the bar's
			// first part.
			SetupProgressBar();
			for (int i = 0; i < goalView.Length; i++)
			{
				goalView[i].sprite = spriteResource.GetGoalSprite(tournamentPart.tournamentGoal.goal);
			}
			
			SetupGiftItem();
		}
		inited = true;
	}

	void SetupGiftItem()
	{
		RectTransform placement = GetGiftPlacement(SINGLE_GIFT_PLACEMENT);

		var animatedItem = this.InstantiateClone(uiChest, placement, Sibling.SetAsLastSibling, true) as UIAnimatedSendingChest;
		animatedItem.Init(tournamentPart.tournamentGoal.reward.Products);

		animatedItem.OnClick += ShowTooltip;

		animatedChest = animatedItem;
	}

	void SetupProgressBar()
	{
		// A single part spans the whole range, from 0 to the goal's target value.
		progressBar.MaxValue = tournamentPart.tournamentGoal.goal.tagretValue;
		progressBar.MinValue = 0;
		progressBar.CreatePart(0, progressBar.MaxValue);
	}


	public override void OpenWindow() 
	{
		if (tournamentPart.tournamentGoal == null || !tournamentPart.tournamentGoal.Available || !AwailiableByLogic) 
		{
			return;
		}
		base.OpenWindow();
		// OnWindowStateChanged removes its own subscription on Closed, and
		// OnParentWindowStateChanged removes its own when it closes this window.
		ParentWindow.OnCurrentWindowState += OnParentWindowStateChanged;
		this.OnCurrentWindowState += OnWindowStateChanged;
	}

	public void OnParentWindowStateChanged(WindowState windowState) 
	{
		if (windowState == WindowState.Closed || windowState == WindowState.CloseAnimation)
		{
			if (IsWindowVisible()) 
			{
				ParentWindow.OnCurrentWindowState -= OnParentWindowStateChanged;
				CloseWindow();
			}
		}
	}

	public void OnWindowStateChanged(WindowState windowState) 
	{
		if (windowState == WindowState.Opened) 
		{
			SetProgress();
			TrySendRewards();
		}

		if (windowState == WindowState.Closed) 
		{
			this.OnCurrentWindowState -= OnWindowStateChanged;
			tournamentPart.RefreshPersonalGoal();
			forceGiftSendBlock.SetActive(false);
		}
	}

	public void SetProgress() 
	{
		// Example: progress 7 with a target of 10 reads 7/10, and the bar animates to 7 over one
		// second.
		progressText.text = string.Format("{0}/{1}", tournamentPart.tournamentGoal.CurrentProgress, progressBar.MaxValue);
		progressBar.SerSimpleDataAnimatede(tournamentPart.tournamentGoal.CurrentProgress, 1f, Ease.InOutBack);
	}

	public void OnForceSend() {
		animatedChest.OnForceSend();
	}

	void TrySendRewards() 
	{
		// Only a completed goal sends the chest. The chest is wiggled, made non-interactable, has
		// its progress info hidden and is handed to the parent window. The block that allows a
		// forced send is shown after the chest's flight and hidden once its products are shown.
		if (tournamentPart.tournamentGoal.Completed)
		{	

			animatedChest.OverrideSorting = true;

			animatedChest.Wiggle();
			animatedChest.ProductsRoot = productsRoot;
			animatedChest.OnProductsShown += OnProductShown;
			animatedChest.OnChestFlightComplete += OnFlightComplete;
			OnOpen(animatedChest);
			animatedChest.OnClose += OnClose;
			animatedChest.progressInfo.gameObject.SetActive(false);
			animatedChest.Interactable = false;
		}
	}

	RectTransform GetGiftPlacement(int index)
	{
		// Returns null when the bar has no part at this index.
		if (index >= progressBar.m_Parts.Count)
		{
			return null;
		}
	
		return progressBar.m_Parts[index].transform.GetRectTransform();
	}

	void OnOpen(UIChest chest)
	{
	
		var lineChest = chest.GetComponent<UILineRewardItem>();

		// The parent must be a UILevelCompleteWindow, and the chest's line reward is sent to
		// centerPlacement.
		var parent = ParentWindow as UILevelCompleteWindow;
		lineChest.sendDestination = centerPlacement;
		parent.SetEventUIReward(lineChest);
	}

	void OnClose(UIChest chest)
	{
		chest.OverrideSorting = false;
		chest.gameObject.SetActive(false);
	}

	void OnFlightComplete()
	{
		forceGiftSendBlock.SetActive(true);
	}

	void OnProductShown(UIChest chest)
	{
		forceGiftSendBlock.SetActive(false);
	}

	void ShowTooltip(UIChest chest)
	{
		var animChest = chest as UIAnimatedSendingChest;
		UIRewardTooltipPopup tooltipPopup = MonoSingleton<UIMainController>.Instance.GetWindow<UIRewardTooltipPopup>("RewardTooltip");
		tooltipPopup.SetData<Products.Product>(animChest.Products, animChest.TooltipPosition.position);
		tooltipPopup.OpenPopup();
	}
}
