/*
 * After the base creates the extra items, moves each one onto the step's single UI target from
 * GetPosition, so all of them end up at the same point.
 */
using UnityEngine;

namespace Match3Engine.FUE
{
    public abstract class FUEShowUIAction : FUEAction
    {
        protected override void ShowAdditionalItems()
        {
            base.ShowAdditionalItems();
            for (int i = 0; i < additionalItems.Count; i++)
            {
                AdditionalItem item = additionalItems[i];
                var data = GetActionData() as FUESearchItemStepData;
                var pos = data.GetPosition();
                item.transform.position = pos;
            }
        }

    }
}
