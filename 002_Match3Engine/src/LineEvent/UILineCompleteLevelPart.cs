/*
 * The level-complete window section of the line event. It shows progress points, hides chests for
 * levels already passed, and on a key level sends the matching chest to the window's center. It
 * subscribes to its own and its parent window's state changes on open and removes each handler on
 * close. The parent's Opened state triggers SendChest, whose chest events toggle the force-send
 * button and the raycast blocker. A 0.5 second updater shows the time left and ends the event when
 * it reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;
using System.Linq;
using System;

namespace LineEvent
{
	public class UILineCompleteLevelPart : UILinePart
	{
		private const string MOVE_CHEST = "MoveChest";

		public RectTransform rayCastBlock;
		public RectTransform centerPlacement;
		public Vector2 parentWindowOffset;

		protected LineEventPart part;
		protected UIAnimatedSendingChest m_CurrentChest;

		[SerializeField]
		protected RectTransform m_ProductsRoot;
		[SerializeField]
		private GameObject _forceGiftSend;

		[SerializeField]
		protected TMP_Text timerTextElement;

		[SerializeField]
		protected UIUpdater timerUpdater;

		[NonSerialized]
		private bool isInit;

		protected List<Products.ProductsPackWithLevel> rewards = new List<Products.ProductsPackWithLevel>();

		public override void OpenWindow()
		{
			part = m_LineEventItem.GetActivePart();
			if (part == null)
			{
				return;
			}

			// Handlers are added on each open that finds an active part and are removed in their
			// own Closed branches.
			ParentWindow.OnCurrentWindowState += OnParentWindowStateChanged;
			OnCurrentWindowState += OnCurrentWindowStateChanged;
			base.OpenWindow();

			if (!isInit)
			{
				isInit = true;
			}

			rewards = part.Reward.ChildPacks;

			for (int i = 0; i < m_Chests.Count; i++)
			{
				UIAnimatedSendingChest chest = m_Chests[i];

				// Chest i is paired with child pack i. A chest hides once CurrentLevel is past its
				// level: a level 3 chest hides at CurrentLevel 4 but stays at 3, so it can still
				// be sent.
				if (m_LineEventItem.CurrentLevel > rewards[i].Level)
				{
					chest.gameObject.SetActive( false );
				}
			}

			StartTimer();
		}

		public void OnCurrentWindowStateChanged( WindowState windowState )
		{
			if (windowState == WindowState.Opened)
			{
				pointsManager.RefreshPoints( m_LineEventItem.CurrentLevel, true );
				// Wiggles the chest whose gift point equals the current level, using that point's
				// position in GiftPoints as the chest index.
				if( pointsManager.PointsPresetData.GiftPoints.Contains( m_LineEventItem.CurrentLevel ) )
				{
					AnimateChest( pointsManager.PointsPresetData.GiftPoints.FindIndex( x => x == m_LineEventItem.CurrentLevel ) );
				}
			}

			if (windowState == WindowState.Closed)
			{
				_forceGiftSend.SetActive(false);
				OnCurrentWindowState -= OnCurrentWindowStateChanged;
			}
		}

		public void OnParentWindowStateChanged( WindowState windowState )
		{
			if( windowState == WindowState.OpenAnimation )
			{
				rayCastBlock.gameObject.SetActive( true );
			}

			if (windowState == WindowState.Opened)
			{
				int levelChest;
				// On a key level the blocker stays on while the chest is sent, stopping clicks
				// until OnClose turns it off; otherwise it is cleared.
				if (part.IsOnKeyLevel(out levelChest))
				{
					rayCastBlock.gameObject.SetActive( true );
				}
				else
				{
					rayCastBlock.gameObject.SetActive( false );
				}

				SendChest();
			}

			if (windowState == WindowState.Closed)
			{
				ParentWindow.OnCurrentWindowState -= OnParentWindowStateChanged;
			}
		}

		public void OnForceSend()
		{
			m_CurrentChest.OnForceSend();
		}

		private void SendChest()
		{
			int indexChest;
			if (!part.IsOnKeyLevel(out indexChest))
			{
				return;
			}

			// indexChest indexes both ChildPacks and m_Chests, so the two lists must stay aligned.
			Products.ProductsPackWithLevel newReward = part.Reward.ChildPacks[indexChest];
			m_CurrentChest = m_Chests[indexChest];

			m_CurrentChest.OverrideSorting = true;

			m_CurrentChest.ProductsRoot = m_ProductsRoot;

			m_CurrentChest.OnProductsShown += OnProductShown;
			m_CurrentChest.OnChestFlightComplete += OnFlightComplete;
			// OnOpen points the chest's reward item at centerPlacement and registers it with the
			// level-complete window that ParentWindow is cast to.
			OnOpen(m_CurrentChest);
			m_CurrentChest.OnClose += OnClose;
			m_CurrentChest.OnSendComplete += OnSendComplete;

			m_CurrentChest.progressInfo.gameObject.SetActive( false );
			m_CurrentChest.Interactable = false;
		}

		protected void OnOpen(UIChest chest)
		{
			UILineRewardItem uiReward = chest.GetComponent<UILineRewardItem>();
			UILevelCompleteWindow lcWindow = ParentWindow as UILevelCompleteWindow;

			uiReward.sendDestination = centerPlacement;
			lcWindow.SetEventUIReward( uiReward );
		}

		protected void OnClose(UIChest chest)
		{
			chest.OverrideSorting = false;
			chest.gameObject.SetActive( false );
			rayCastBlock.gameObject.SetActive( false );
		}

		protected void OnProductShown(UIChest chest)
		{
			_forceGiftSend.SetActive(false);
		}

		protected void OnSendComplete(UIChest chest)
		{
			for (int i = 0; i < m_Chests.Count; i++)
			{
				m_Chests[i].Interactable = true;
			}
		}

		/// <summary>
		/// The force-send button appears once the chest has flown and is hidden again when products
		/// show or the window closes.
		/// </summary>
		protected void OnFlightComplete()
		{
			_forceGiftSend.SetActive(true);
		}

		protected virtual void StartTimer()
		{
			timerUpdater.StopUpdater();
			timerUpdater.StartUpdater(UpdateTimerText, 0.5f );
		}

		protected void UpdateTimerText()
		{
			int s = m_LineEventItem.GetSecondsLeft();
			// Negative remaining time is clamped to zero before formatting.
			s = s >= 0 ? s : 0;

			if (s >= 0)
			{
				var timespan = new TimeSpan(0, 0, s);
				int days = timespan.Days;
				int hours = timespan.Hours;
				
				// For example, 90061 seconds is 1 day 1 hour and uses the days format; 3700
				// seconds uses the hours format with 1 and 1; 59 seconds uses the minutes format
				// with 0 and 59.
				if (days != 0)
				{
					string daysLocalization = Language.Get("TimerFormat.Days", "Common");
					timerTextElement.text = string.Format(daysLocalization, 
					                                      days, 
					                                      hours);
				}
				else if (hours != 0)
				{
					string hoursLocalization = Language.Get("TimerFormat.Hours", "Common");
					timerTextElement.text = string.Format(hoursLocalization, 
					                                      hours,
					                                      timespan.Minutes);
				}
				else
				{
					string minutesLocalization = Language.Get("TimerFormat.Minutes", "Common");
					timerTextElement.text = string.Format(minutesLocalization, 
					                                      timespan.Minutes,
					                                      timespan.Seconds);
				}

				if (s == 0)
				{
					// This runs on every tick that reads zero seconds left.
					m_LineEventItem.EndEvent();
				}
			}
		}
	}
}
