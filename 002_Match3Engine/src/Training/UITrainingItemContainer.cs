/*
 * Fills a pooled list of training item views, keyed by item key, with either all items or those of
 * one animal type, skipping locked items. Each view gets a back-reference to this container.
 */
using System.Collections.Generic;
using Training;
using UnityEngine;

namespace Training
{
    public class UITrainingItemContainer : UIContainerWithPool<UITrainingItem, TrainingItem, string>
    {
        protected override string GetKey(TrainingItem origin) => origin.key;
        public void UpdateContainer()
        {
            Clear();
            var items = TrainingController.Instance.trainingItems;
            UpdateContainer(items);
        }

        public void UpdateContainer(AnimalType animalType)
        {
            Clear();
            var items = TrainingController.Instance.GetTrainingItems(animalType);
            // A null or empty result leaves the container empty after the Clear above.
            if (items != null && items.Count != 0)
            {
                UpdateContainer(items);
            }
        }

        /// <summary>
        /// Does not clear first, so callers that want a fresh list must clear before calling; items
        /// already shown are reused rather than added twice.
        /// </summary>
        public void UpdateContainer(List<TrainingItem> items)
        {
            foreach (var item in items)
            {
                if (item.currentStatus == TrainingStatus.locked)
                {
                    continue;
                }
                
                if (!Contains(item))
                {
                    Add(item);
                }
                
                var component = GetByOrigin(item);
                component.parentContainer = this;
            }
        }
    }
}
