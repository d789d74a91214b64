/*
 * The base window part of the line event. It lays out progress points and clones one animated
 * chest per configured template at the gift placements, each labelled with its reward level and
 * opening a reward tooltip on click. Chests are cloned only on the first open that finds an active
 * part; later opens reuse m_Chests and only refresh the points. Init must run first to cache the
 * LineEventItem.
 */
using System;
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CustomTween;

namespace LineEvent
{
	public class UILinePart : UIEventWindow
	{
		[SerializeField]
		protected UILinePointsManager pointsManager;

		protected LineEventItem m_LineEventItem;

		[NonSerialized]
		private bool isInit;

		[SerializeField]
		protected DOTweenHelper lineTweenHelper;

		private float startY;

		[SerializeField]
		protected List<UIAnimatedSendingChest> m_Chests = new List<UIAnimatedSendingChest>();
		[SerializeField]
		private List<UIChest> uiChests = new List<UIChest>();

		public override void Init( SpecialEventItem item )
		{
			base.Init(item);
			m_LineEventItem = (LineEventItem) Item;
		}

		public override void OpenWindow()
		{
			LineEventPart part = m_LineEventItem.GetActivePart();
			if (part == null)
			{
				return;
			}

			// Points span from CurrentLevel up to the part's highest reward level.
			pointsManager.SetupPoints(m_LineEventItem.CurrentLevel, m_LineEventItem.GetActivePart().MaxLevel);
			List<UIChest> chests = uiChests;

			List<Products.ProductsPackWithLevel> rewards = part.Reward.ChildPacks;

			List<RectTransform> giftsPlacement = pointsManager.GetGiftPlacements();

			if (!isInit)
			{
				int[] chestLevels = new int[rewards.Count];
				for (int i = 0; i < chests.Count; i++)
				{
					RectTransform giftPlacement = giftsPlacement[i];
					// Template i takes gift placement i and child pack i, so those lists need at
					// least as many entries as uiChests.
					int level = rewards.Count <= 0
								? 0
								: rewards[Mathf.Clamp(i, 0, rewards.Count)].Level;

					UIAnimatedSendingChest chest =
						this.InstantiateClone(chests[i], giftPlacement, Sibling.SetAsLastSibling, true) as UIAnimatedSendingChest;
					chest.Init(rewards[i].Products);
					chest.progressInfo.text = level.ToString();
					// Each chest's click opens the shared RewardTooltip popup at the chest's
					// tooltip position, showing its products.
					chest.OnClick += ShowTooltip;
					chestLevels[i] = level;
					m_Chests.Add(chest);
				}

				isInit = true;
			}

			base.OpenWindow();
		}

		protected void AnimateChest(int levelChest)
		{
			m_Chests[levelChest].Wiggle();
		}

		public virtual void ShowTooltip(UIChest chest)
		{
			UIAnimatedSendingChest animChest = (chest as UIAnimatedSendingChest);
			UIRewardTooltipPopup tooltip = MonoSingleton<UIMainController>.Instance.GetWindow<UIRewardTooltipPopup>("RewardTooltip");
			tooltip.SetData(animChest.Products, animChest.TooltipPosition.position);
			tooltip.OpenPopup();
		}

		public override void TryCloseWindowByEscapeButton()
		{
			// Escape is forwarded to the parent window rather than handled here.
			ParentWindow.TryCloseWindowByEscapeButton();
		}
	}
}
