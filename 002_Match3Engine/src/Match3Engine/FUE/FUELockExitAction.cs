/*
 * Shows nothing and only waits a configured number of seconds. Unlike the base setup, it leaves
 * slot colliders on, so the player can keep playing while hints and HUD buttons stay off.
 */
using System.Collections;
using UnityEngine;

namespace Match3Engine.FUE
{
    public class FUELockExitAction : FUEAction
    {
        [SerializeField]
        protected FUEWaitForSecondsCondition condition;

        public override FUEBaseStepData GetActionData() => null;

        public override FUECondition GetActionFinishCondition() => condition;

        public override IEnumerator PlayAction()
        {
            yield break;
        }

        public override void SetSceneBeforAction()
        {
            SetAllColliders(true);
            MonoSingleton<SessionAssistant>.Instance.showHint = false;
            MonoSingleton<HUDController>.Instance.DisableButtons();
        }

    }
}
