/*
 * Teaches the booster. It leaves only the booster button usable and waits for the booster panel to
 * be shown. It then highlights the panel with a shrinking mask and popup and makes sure the player
 * holds a hammer. The condition ends when its flag is raised by a click on the booster button, or
 * when the popup reports completion.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Match3Engine.FUE
{
    [Assets.Scripts.Cutscene.NodeGroup("Action")]
    public class FUEBoosterPanelAction : FUEShowUIAction
    {
        [SerializeField]
        protected FUESearchBoosterPanelStepData data;
        [SerializeField]
        protected FUEWaitUntilButtonClickedStepData condition;
        public override IEnumerator PlayAction()
        {
            // Disables all HUD buttons, then re-enables just the booster button and hides its lock
            // until the hammer is granted below.
            MonoSingleton<HUDController>.Instance.DisableButtons();
            MonoSingleton<HUDController>.Instance.EnableBoosterButton();
            MonoSingleton<HUDController>.Instance.HiddenLockBoosterButton(true);
            yield return new WaitUntil(() => MonoSingleton<HUDController>.Instance.BoosterPanelTrans.isElementShown);
            var position = data.GetPosition();
            var scale = data.GetScale();

            ShowMask(data.maskProperties, position, 0f, 1f, 2f * scale, scale, 1f);

            ShowPopup(data.popupShownPositions[0], data.popupHidePositions, data.popupTextKey);

            ShowAdditionalItems();

            // For the hammer count, zero becomes one, while a positive count is lowered and then
            // restored; for example, 3 goes to 2 and back to 3. An analytics movement event for
            // one hammer follows.
            if (MonoSingleton<GameController>.Instance.GetBoosterCount(BoosterType.Hammer) > 0)
                MonoSingleton<GameController>.Instance.AddBooster(BoosterType.Hammer, -1);

            MonoSingleton<GameController>.Instance.AddBooster(BoosterType.Hammer, 1);
            GameServer.Instance.SessionTracker.AddProductMovementEvent(11,
                "BoosterHammer", AnalyticsConstants.GetMovementSourceId(LevelLoadController.Match3Type),
                8, 1, 0, string.Empty, string.Empty);
            MonoSingleton<HUDController>.Instance.RefreshBoosterButton();
            MonoSingleton<HUDController>.Instance.HiddenLockBoosterButton(false);
            UnityAction clickEvent = null;
            // A click only raises the condition's finish flag.
            MonoSingleton<HUDController>.Instance.BoosterButton.onClick.AddListener(clickEvent = () =>
            {
                condition.isFinished = true;
                clickEvent = null;
            });
            yield break;
        }

        public override FUEBaseStepData GetActionData() => data;

        public override FUECondition GetActionFinishCondition() => condition;

    }
}
