/*
 * Lets the player play freely until the energy bar holds some liquid, then locks the HUD and
 * highlights the bar with the mask, popup and extra items. The session's matching counter is
 * raised while the popup is up and lowered in the popup's close handler. The condition ends on
 * that close or after its timeout.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Match3Engine.FUE
{
    [Assets.Scripts.Cutscene.NodeGroup("Action")]
    public class FUEEnergyBarAction : FUEShowUIAction
    {
        [SerializeField]
        protected FUESearchEnergyBarStepData data;
        [SerializeField]
        protected FUEWaitUntilClickCondition condition;

        public override IEnumerator PlayAction()
        {
            SetAllColliders(true);
            MonoSingleton<HUDController>.Instance.EnableButtons();
            // Slot colliders and HUD buttons stay on until the logic's Liquid value becomes
            // non-zero.
            yield return new WaitUntil(() => MonoSingleton<SessionAssistant>.Instance.logic.Liquid != 0);
            MonoSingleton<HUDController>.Instance.DisableButtons();
            var position = data.GetPosition();
            var scale = data.GetScale();

            ShowMask(data.maskProperties, position, 0f, 1f, 2f * scale, scale, 1f);

            ShowPopup(data.popupShownPositions[0], data.popupHidePositions, data.popupTextKey);

            ShowAdditionalItems();

            MonoSingleton<SessionAssistant>.Instance.matching++;
            UnityAction onClick = null;
            // Assigning here replaces any earlier onClose handler, whereas the condition adds its
            // own with +=. The window clears onClose after raising it.
            FUEController.fueInProgress.popup.onClose = onClick = delegate
            {
                MonoSingleton<SessionAssistant>.Instance.matching--;
                onClick = null;
            };

        }

        public override FUEBaseStepData GetActionData() => data;

        public override FUECondition GetActionFinishCondition() => condition;
    }
}
