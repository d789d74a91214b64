/*
 * Product granted as an animal training reward. Track sends a reward event and then a product
 * movement event, both describing the current match-3 level taken from LevelLoadController.
 */
using System;
using Match3Engine;

namespace Products
{
    [Serializable]
    public class AnimalTrainingProduct : Product
    {
        /// <summary>
        /// Builds an id from the parent pack's level, e.g. Level 4 gives "level_4". The parent must
        /// be a ProductPackAnimalTraining; otherwise the cast yields null and reading Level throws.
        /// </summary>
        string SourceTypeId
        {
            get
            {
                return string.Format("level_{0}", (ParentProductsPack as ProductPackAnimalTraining).Level);
            }
        }

        /// <summary>
        /// Name of LevelLoadController.Match3Type, lowercased and prefixed with "match3_".
        /// </summary>
        string Category
        {
            get
            {
                return string.Format("match3_{0}", LevelLoadController.Match3Type.ToString().ToLower());
            }
        }

        public override void Track()
        {
            MonoSingleton<AnalyticsController>.Instance.TrackReward
                (
                    Source.ProductName,
                    Count,
                    SourceTypeId,
                    Category,
                    ParentProductsPack.Key
                );

            // Fills the movement record first. ProductMovement takes no arguments, so it has to
            // run after SetData has stored this product's name, count, balance and source ids.
            MonoSingleton<AnalyticsController>.Instance.analyticsDataCollector.productMovementData.SetData(
                Source.ProductName,
                Count,
                Source.GetProductBalance(),
                "rewarded",
                AnalyticsConstants.GetMatch3LevelSourceTypeId(LevelLoadController.Match3Type, LevelLoadController.LevelKey),
                string.Format(
                    "match3_{0}",
                    AnalyticsConstants.GetMatch3SourceTypeID(LevelLoadController.Match3Type.ToString()).ToLower()
                )
            );

            MonoSingleton<AnalyticsController>.Instance.ProductMovement();
        }
    }
}
