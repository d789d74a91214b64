/*
 * Records MovesCount when the wait starts and finishes once the count has dropped by at least
 * movesCount. For example, a start of 20 with movesCount 1 ends when the count reaches 19.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Match3Engine.FUE
{
    [Serializable]
    public class FUEWaitUntilMoveCondition : FUECondition
    {
        [SerializeField]
        protected int movesCount = 1;

        public override IEnumerator Wait()
        {
            isFinished = false;
            int startMovesCount = MonoSingleton<SessionAssistant>.Instance.MovesCount;
            yield return new WaitWhile(() => startMovesCount - MonoSingleton<SessionAssistant>.Instance.MovesCount < movesCount);
            isFinished = true;
        }
    }
}
