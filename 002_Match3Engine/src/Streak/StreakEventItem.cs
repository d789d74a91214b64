/*
 * Holds the state of a streak special event: a progress level kept between 0 and MaxLevel, loaded
 * from and saved to the event's progress field. The event counts as active only when the match-3
 * level now loading matches a match3Data entry by both type and key. GetReward maps the current
 * level onto the reward's child packs. UpdateEvent queues the condition popup for a matching level
 * once the streak has started. UI item prefabs are resolved from streakItemsObject into a cached
 * list, which the popups then instantiate copies from.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Cutscene;

namespace Streak
{
    [CreateAssetMenu(menuName = "SpecialEvent/StreakEvent")]
    public class StreakEventItem : SpecialEventItem 
    {
        [NonSerialized]
        protected int m_CurrentLevel = 0;
        public int MaxLevel = 3;

        protected StreakEventItem m_TreasureEventItem;

        public List<Match3EventData> match3Data = new List<Match3EventData>();
        public Products.NestedProductsPackWithLevel reward;
        public List<AssetBundleGameObject> streakItemsObject = new List<AssetBundleGameObject>();
        [NonSerialized] private List<UIStreakItem> streakItems;

        public int CurrentLevel
        {
            get
            {
                return m_CurrentLevel;
            }
            set
            {
                // Values above MaxLevel are ignored and leave the level unchanged, and negative
                // values clamp to 0. With MaxLevel 3, setting 4 keeps the old value and setting -2
                // stores 0.
                if (value <= MaxLevel)
                {
                    m_CurrentLevel = Mathf.Max(0, value);
                }
            }
        }
        public bool IsActive
        {
            get
            {
                // Active only when some match3Data entry matches both the current match-3 type and
                // the current level key from LevelLoadController.
                return
                    match3Data.FindIndex(x =>
                        x.type == Match3Engine.LevelLoadController.Match3Type
                        && x.key == Match3Engine.LevelLoadController.LevelKey) !=
                    -1;
            }
        }
        
        public bool CanShowConditionPopup
        {
            get
            {
                var currentLevel = MonoSingleton<GameController>.Instance.GetMatch3Level();
                var maxLevel =
                    ResourceManager.GetGameSettings().GetMaxMatch3Level(Match3Engine.Match3Type.Default);
                // The popup is allowed only while the player's match-3 level is below the maximum
                // level for the default type in the game settings.
                if (currentLevel < maxLevel)
                {
                    return true;
                }

                return false;
            }
        }

        public List<UIStreakItem> StreakItems
        {
            get
            {
                // The list is rebuilt when it is missing or empty, so a list that stays empty is
                // refilled on every read.
                if (this.streakItems == null || this.streakItems != null && this.streakItems.Count < 1)
                {
                    this.FillStreakCups();
                }

                return this.streakItems;
            }
        }

        public override void Init()
        {
            base.Init();
            if (reskinData != null)
            {
                reskinData.SetupReskinParts(id);
            }

            // The cups are filled before the popup receives them, so StreakItems returns the fresh
            // list.
            this.FillStreakCups();
            
            this.GetConditionPopup().SetStreakItems(this.StreakItems);
        }

        public override void Load(EventData.SEvent sEventData)
        {
            base.Load(sEventData);

            CurrentLevel = sEventData.progress;

            // If the game came back from match-3 and the cached user progress mk equals any
            // match3Data key, the loaded progress is dropped to 0.
            if (MonoSingleton<GameController>.Instance.wasLoadedFromMatch3)
            {
                for (int i = 0; i < match3Data.Count; i++)
                {
                    string mk = match3Data[i].key;
                    if (mk == GlobalStorageController.Instance.LocalStorage.CachedUserProgress.progressData.mk)
                    {
                        CurrentLevel = 0;
                        break;
                    }
                }
            }
        }

        public override void Save(EventData.SEvent sEventData)
        {
            base.Save(sEventData);

            sEventData.progress = CurrentLevel;
        }

        public Products.BaseProductsPack GetReward()
        {
            // First tries the pack with the highest Level, which wins once the streak has reached
            // it. Otherwise the packs are scanned as consecutive ranges: with levels 1, 2, 3 and
            // CurrentLevel 2, the level-2 pack is returned. The range scan needs ChildPacks sorted
            // by ascending Level, and a level below the first pack yields null. ChildPacks must be
            // non-empty, because Max throws on an empty sequence.
            Products.ProductsPackWithLevel rewardItem = reward.ChildPacks.Find(x => x.Level == reward.ChildPacks.Max(y => y.Level));
            if (rewardItem && CurrentLevel >= rewardItem.Level)
            {
                return rewardItem;
            }

            for (int i = 0; i < reward.ChildPacks.Count - 1; i++)
            {
                Products.ProductsPackWithLevel current = reward.ChildPacks[i];
                Products.ProductsPackWithLevel next = reward.ChildPacks[i+1];
                if (CurrentLevel >= current.Level && CurrentLevel < next.Level)
                {
                    return current;
                }
            }

            return null;
        }

        public override void UpdateEvent()
        {
            base.UpdateEvent();

            Match3Engine.Match3Type match3Type = Match3Engine.LevelLoadController.Match3Type;
            string levelKey = Match3Engine.LevelLoadController.LevelKey;
            for (int i = 0; i < match3Data.Count; i++)
            {
                var m3Data = match3Data[i];
                if (m3Data.key == levelKey && m3Data.type == match3Type)
                {
                    // Level 0 means no streak yet, so the popup only appears after at least one
                    // win.
                    if (CurrentLevel > 0 && CanShowConditionPopup)
                    {
                        ShowConditionPopup();
                    }

                    break;
                }
            }
        }
        
        public void ShowConditionPopup()
        {
            var window = GetConditionPopup();
            window.Init(this);
            window.OpenWindowInQueue();
        }

        public UIStreakConditionPopup GetConditionPopup()
        {
            return MonoSingleton<UIMainController>.Instance.GetWindow<UIStreakConditionPopup>("StreakConditionPopup");
        }
        
        private void FillStreakCups()
        {
            // Sources without a UIStreakItem component are skipped, so this list can be shorter
            // than streakItemsObject.
            streakItems = new List<UIStreakItem>();
            foreach (var cupObject in streakItemsObject)
            {
                var cupSource = cupObject.GetSource();
                UIStreakItem cupItem = cupSource.GetComponent<UIStreakItem>();
                if (cupItem != null)
                {
                    streakItems.Add(cupItem);
                }
            }
        }
    }
}
