/*
 * Ends after time seconds of scaled game time and never sets isFinished itself.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Match3Engine.FUE
{
    [Serializable]
    public class FUEWaitForSecondsCondition : FUECondition
    {
        public float time;
        public override IEnumerator Wait()
        {
            yield return new WaitForSeconds(time);
        }
    }
}
