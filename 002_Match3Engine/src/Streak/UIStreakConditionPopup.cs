/*
 * Pre-level popup for the streak event, showing one cup per reward pack, with the cups up to the
 * reached step shown as active. SetStreakItems instantiates copies of the event's item prefabs
 * into the cup slots, and UpdateElements then binds each copy to its reward pack. Starting a level
 * disables all buttons and launches match-3 through the game window, and opening the popup
 * re-enables them.
 */
using System.Collections.Generic;
using Assets.Scripts.Cutscene;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Streak
{
    public class UIStreakConditionPopup : UISpecialEventPopup, IWindowCanOpenFromQueue
    {
        [Header("UIStreakEventPopup")]
        public List<RectTransform> cups = new List<RectTransform>();
        public List<UIStreakItem> items = new List<UIStreakItem>();

        public Button[] allButtons;

        public override void UpdateElements()
        {
            var streakEvent = m_SpecialEvent as StreakEventItem;
            // Converts the 1-based streak level to a 0-based cup index: at CurrentLevel 2, cups 0
            // and 1 are shown active and the rest inactive.
            int currentLevel = streakEvent.CurrentLevel - 1;
            for (int i = 0; i < streakEvent.reward.ChildPacks.Count; i++)
            {
                // items must hold at least as many entries as there are reward packs, so
                // SetStreakItems has to run first.
                UIStreakItem streakItem = items[i];
                streakItem.Init(streakEvent.reward.ChildPacks[i]);
                streakItem.SetActiveEffectCondition(currentLevel >= i);

                streakItem.SetViewParams(currentLevel >= i);
            }
        }

        public override void SetupPopupCondition(string conditionID = "")
        {
            titleText.text = Language.Get(m_SpecialEvent.id + ".Start.Title", "Events");
            descriptionText.text = Language.Get(m_SpecialEvent.id + ".Advice.Text", "Events");
        }
        
        public override void OnStartLevel()
        {
            // The buttons stay disabled from level start until the next OpenWindow.
            for (int i = 0; i < allButtons.Length; i++)
            {
                allButtons[i].interactable = false;
            }
            base.OnStartLevel();
            
            var window = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
            window.OnStartMatch3ButtonClick();
        }

        public void SetStreakItems(List<UIStreakItem> streakItems)
        {
            // Copies are appended on each call, and streakItems needs at least cups.Count entries.
            for (int i = 0; i < cups.Count; i++)
            {
                UIStreakItem newItem = Instantiate(streakItems[i], cups[i]);
                newItem.transform.localPosition += streakItems[i].spawnOffset;
                items.Add(newItem);
            }
        }

        public bool CanShow()
        {
            // The popup may be opened from the queue only while no ActionManager action is
            // running.
            if (MonoSingleton<ActionManager>.Instance.IsRunning)
            {
                return false;
            }

            return true;
        }

        public override void OpenWindow()
        {
            for (int i = 0; i < allButtons.Length; i++)
            {
                allButtons[i].interactable = true;
            }
            base.OpenWindow();
        }
    }
}
