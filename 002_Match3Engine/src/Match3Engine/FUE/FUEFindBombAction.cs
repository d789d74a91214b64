/*
 * Points at a bomb chip with a given radius and chip id once one appears on the board. PlayAction
 * waits until such a bomb exists, the session can wait, play is running and inTask is clear. It
 * then locks the board, centres a shrinking mask on the bomb's slot and picks a popup position
 * from the bomb's row. Finally it re-enables only that slot's collider, and the step ends after a
 * move.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Match3Engine.FUE
{
    [Assets.Scripts.Cutscene.NodeGroup("Action")]
    public class FUEFindBombAction : FUEPowerupAction
    {
        [SerializeField]
        protected FUESearchByChipStepData data;
        public int bombRadius;
        [SerializeField]
        protected FUEWaitUntilMoveCondition condition;
        protected bool inTask;

        public override IEnumerator PlayAction()
        {
            // After every wait the loop starts a new pass, so the break happens only when all the
            // checks hold in the same pass.
            while (true)
            {
                if (!GetPumpkinPowerup())
                    yield return new WaitUntil(() => GetPumpkinPowerup());
                yield return new WaitUntil(() => MonoSingleton<SessionAssistant>.Instance.CanIWait());
                if (!MonoSingleton<SessionAssistant>.Instance.isPlaying)
                    yield return new WaitUntil(() => MonoSingleton<SessionAssistant>.Instance.isPlaying);
                else
                {
                    if (!inTask)
                        break;
                    else
                        yield return new WaitWhile(() => inTask);
                }
            }
            inTask = true;
            SetAllColliders(false);
            var pumpkin = GetPumpkinPowerup();
            yield return new WaitUntil(() => pumpkin);
            centerSlot = new SceneSlot(pumpkin.parentSlot.slot);
            var position = centerSlot.SlotWorldPosition;
            var scale = data.GetScale();
            ShowMask(data.maskProperties, position, 0f, 1f, 2f * scale, scale, 1f);
            // A bomb in the lower half of the grid uses the second popup position and any other
            // uses the first; for example, with height 10 a bomb at y 3 uses index 1.
            if (centerSlot.Slot && centerSlot.Slot.y < FieldAssistant.height / 2)
                ShowPopup(data.popupShownPositions[1], data.popupHidePositions, data.popupTextKey);
            else
                ShowPopup(data.popupShownPositions[0], data.popupHidePositions, data.popupTextKey);
            centerSlot.Collider.enabled = true;
        }

        public override FUEBaseStepData GetActionData() => data;

        public override FUECondition GetActionFinishCondition() => condition;

        protected virtual Bomb GetPumpkinPowerup()
        {
            // Scans the cached Bomb items and returns the first whose radius and id both match. It
            // returns null when there is no cache or no match.
            var boosters = FieldAssistant.main.GetCachedItems(typeof(Bomb));
            if (boosters == null)
                return null;
            foreach (var item in boosters)
            {
                var bomb = item as Bomb;
                if (bomb.Radius == bombRadius)
                    if (bomb.id == data.idChip)
                        return bomb;
            }
            return null;
        }

    }
}
