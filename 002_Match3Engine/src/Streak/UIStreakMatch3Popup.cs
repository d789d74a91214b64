/*
 * In-level popup that shows only the cup for the current streak step. Init instantiates the cup
 * copies once, guarded by _inited, and binds each to its reward pack. OpenWindow then hides every
 * cup except the one at index CurrentLevel - 1.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Streak
{
	public class UIStreakMatch3Popup : UIEventWindow
	{
		public List<RectTransform> cups = new List<RectTransform>();
		public List<UIStreakItem> items = new List<UIStreakItem>();

		private bool _inited;

		public override void Init(SpecialEventItem item)
		{
			base.Init(item);
			
			var streakEvent = Item as StreakEventItem;

			SetStreakItems(streakEvent.StreakItems);
			
			for (int i = 0; i < streakEvent.reward.ChildPacks.Count; i++)
			{
				items[i].Init(streakEvent.reward.ChildPacks[i]);
			}
		}

		public override void OpenWindow()
		{
			base.OpenWindow();
			StreakEventItem streakEvent = Item as StreakEventItem;
			int currentLevel = streakEvent.CurrentLevel - 1;
			for (int i = 0; i < streakEvent.reward.ChildPacks.Count; i++)
			{
				// At CurrentLevel 1 only cup 0 is visible; at level 0 the index is -1 and no cup
				// shows.
				items[i].gameObject.SetActive(i == currentLevel);
			}
		}

		public void SetStreakItems(List<UIStreakItem> streakItems)
		{
			// Copies are created only on the first call, so later calls to Init reuse the same
			// cups.
			if (_inited)
			{
				return;
			}
			
			_inited = true;
			for (int i = 0; i < cups.Count; i++)
			{
				UIStreakItem item = Instantiate(streakItems[i], cups[i]);
				item.SetActiveEffectCondition(false);
				items.Add(item);
			}
		}
	}
    
}
