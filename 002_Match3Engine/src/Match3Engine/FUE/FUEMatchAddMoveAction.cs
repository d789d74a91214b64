/*
 * Before the usual restore, waits 0.1 seconds and sets the HUD move counter to the session count
 * minus deltaMovesCount; for example, 15 and 2 display 13.
 */
using System.Collections;
using Match3Engine.FUE;
using UnityEngine;

namespace Match3Engine.FUE
{
    [Assets.Scripts.Cutscene.NodeGroup("Action")]
    public class FUEMatchAddMoveAction : FUEMatchSlotsAction
    {
        public int deltaMovesCount;

        public override IEnumerator SetSceneDefault(float delay)
        {
            yield return new WaitForSeconds(0.1f);
            MonoSingleton<HUDController>.Instance.SetMovesCount(MonoSingleton<SessionAssistant>.Instance.MovesCount - deltaMovesCount);
            yield return base.SetSceneDefault(delay);
        }
    }
}
