/*
 * A Halloween event stage tied to one match-3 level. It reads the level counter kept on its
 * HalloweenEventItem and picks the reward child pack whose Level equals that counter. It grants
 * and tracks those products, and it reports availability against the item's maxLevelToComplete.
 * OnInit must run first, because the other members read the item reference it sets.
 */
using Assets.Scripts.Cutscene;
using Match3Engine;
using Match3Engine.Core.EventSystem;
using Products;
using System.Collections.Generic;
using UnityEngine;

namespace HalloweenEvent
{
    [NodeGroup("HalloweenEvent")]
    public class HalloweenEventPart : EventPart
    {
        [SerializeField]
        private NestedProductsPackWithLevel reward;
        [SerializeField]
        private NestedProductsPackWithLevel recalculationReward;
        [SerializeField]
        protected AdditionalMatch3Data match3Data;
        public NestedProductsPackWithLevel Reward
        {
            get
            {
                return reward;
            }
        }
        private HalloweenEventItem m_halloweenItem;

        public override bool IsAvailable
        {
            get
            {
                // The part is available while CurrentLevel is below maxLevelToComplete; with a max
                // of 5, levels 0 to 4 qualify.
                return m_halloweenItem.CurrentLevel <= m_halloweenItem.maxLevelToComplete - 1;
            }
        }

        public bool IsActive
        {
            get
            {
                return match3Data.type.Equals(LevelLoadController.Match3Type)
                    && match3Data.key.Equals(LevelLoadController.LevelKey);
            }
        }

        public NestedProductsPackWithLevel RecalculationReward
        {
            get
            {
                return recalculationReward;
            }
        }

        public override void OnInit()
        {
            m_halloweenItem = this.EventItem as HalloweenEventItem;
            GameSettings gameSettings = ResourceManager.GetGameSettings();
            var level = gameSettings.GetMaxMatch3Level(match3Data.type, match3Data.key);
            // Registers this part's starting level in game settings only when no stored level of 1
            // or more exists, so an existing record is kept.
            if (level < 1)
            {
                gameSettings.AddMaxMatch3Level(match3Data.type, match3Data.key, match3Data.level);
            }
        }

        public List<Product> GetReward()
        {
            // Expects a child pack for the current level; IsOnKeyLevel reports whether one exists
            // and gives its index.
            var m_Pack = reward.ChildPacks.Find(x => x.Level == m_halloweenItem.CurrentLevel);

            return m_Pack.Products;
        }

        public bool IsOnKeyLevel(out int index)
        {
            index = reward.ChildPacks.FindIndex(x => { return x.Level == m_halloweenItem.CurrentLevel; });
            return index != -1;
        }

        public bool IsMaxLevel()
        {
            return m_halloweenItem.CurrentLevel >= m_halloweenItem.maxLevelToComplete - 1;
        }

        public void UseReward()
        {
            var products = GetReward();
            for (int i = 0; i < products.Count; i++)
            {
                var product = products[i];
                product.Use();
                // The source label is "match3_" followed by the lowercased source type id of the
                // loaded match-3 type.
                var from = string.Format("match3_{0}", AnalyticsConstants.GetMatch3SourceTypeID(LevelLoadController.Match3Type.ToString()).ToLower());
                var sourceId = AnalyticsConstants.GetMatch3LevelSourceTypeId(LevelLoadController.Match3Type, LevelLoadController.LevelKey);
                product.Track(from, sourceId);
            }
            // On the final level the counter moves past maxLevelToComplete - 1, which turns
            // IsAvailable false; with a max of 5, level 4 becomes 5.
            if (IsMaxLevel())
            {
                m_halloweenItem.CurrentLevel += 1;
            }
        }
    }
}
