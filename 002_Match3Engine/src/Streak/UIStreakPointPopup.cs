/*
 * Popup shown after a failed level during a streak, before the retry, displaying the cup for the
 * current streak step. Init builds the cup copies once, binds them to the packs, sets the failed
 * title and subscribes to its own state and its parent window's state. StreakMatch3TaskLogic.Exit
 * reads its inited flag to choose between opening this popup and resetting the streak. The popup
 * closes together with its parent and ignores the escape button.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Streak
{
    public class UIStreakPointPopup : UIEventWindow
    {
        [Header("Streak event")]
        public List<RectTransform> cups = new List<RectTransform>();
        public List<UIStreakItem> items = new List<UIStreakItem>();
        public bool useGrayscaleAnimation = false;
        public float deactivateTime = 1f;
        public float delayTime = 1f;

        public TMP_Text titleText;

        public bool inited = false;

        private bool _cupsItemsInited = false;

        public override void Init(SpecialEventItem item)
        {
            base.Init(item);
            
            var streakEvent = Item as StreakEventItem;
            // ParentWindow must already be set when Init runs, which Exit does just before calling
            // it.
            SetStreakItems(streakEvent.StreakItems);
            for (int i = 0; i < streakEvent.reward.ChildPacks.Count; i++)
            {
                items[i].Init(streakEvent.reward.ChildPacks[i]);
            }

            OnCurrentWindowState += OnCurrentWindowStateChanged;
            ParentWindow.OnCurrentWindowState += OnParentWindowStateChanged;
            // Stays true until the parent window reports Closed.
            inited = true;
            
            titleText.text = Language.Get(streakEvent.id + ".Failed.Text", "Events");
        }

        public override void OpenWindow()
        {
            base.OpenWindow();

            StreakEventItem streakEvent = Item as StreakEventItem;
            int currentLevel = streakEvent.CurrentLevel - 1;
            for (int i = 0; i < streakEvent.reward.ChildPacks.Count; i++)
            {
                bool active = i == currentLevel;
                items[i].gameObject.SetActive(active);
                // With useGrayscaleAnimation set, the shown cup fades to grayscale over
                // deactivateTime seconds, after delayTime seconds.
                if (active && useGrayscaleAnimation)
                {
                    items[i].Deactivate(deactivateTime, delayTime);
                }
            }
        }
        
        private void OnParentWindowStateChanged(WindowState state)
        {
            // This popup starts closing as soon as the parent starts its close animation.
            if (state == WindowState.CloseAnimation)
            {
                CloseWindow();
            }

            if (state == WindowState.Closed)
            {
                this.inited = false;
            }
        }

        private void OnCurrentWindowStateChanged(WindowState state)
        {
        }

        /// <summary>
        /// Empty override, so the escape button does not close this popup.
        /// </summary>
        public override void TryCloseWindowByEscapeButton()
        {
        }

        public void SetStreakItems(List<UIStreakItem> streakItems)
        {
            if (_cupsItemsInited)
            {
                return;
            }

            _cupsItemsInited = true;
            for (int i = 0; i < cups.Count; i++)
            {
                UIStreakItem item = Instantiate(streakItems[i], cups[i]);
                item.SetActiveEffectCondition(false);
                items.Add(item);
            }
        }
    }
}
