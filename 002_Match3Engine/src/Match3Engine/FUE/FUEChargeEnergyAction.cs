/*
 * Runs the energy bar step without waiting for the bar to fill. After disabling HUD buttons and a
 * 0.7 second pause, it raises the session's matching counter and shows the mask, popup and extra
 * items at the bar, using the parent's data and condition.
 */
using System.Collections;
using Assets.Scripts.Cutscene;
using DG.Tweening;
using UnityEngine;

namespace Match3Engine.FUE
{
    [NodeGroup("Action")]
    public class FUEChargeEnergyAction : FUEEnergyBarAction
    {
        public override IEnumerator PlayAction()
        {
            MonoSingleton<HUDController>.Instance.DisableButtons();
            yield return new WaitForSeconds(0.7f);
            MonoSingleton<SessionAssistant>.Instance.matching++;
            var position = data.GetPosition();
            var scale = data.GetScale();

            ShowMask(data.maskProperties, position, 0f, 1f, 2f * scale, scale, 1f);

            ShowPopup(data.popupShownPositions[0], data.popupHidePositions, data.popupTextKey);

            ShowAdditionalItems();
        }
    }
}
