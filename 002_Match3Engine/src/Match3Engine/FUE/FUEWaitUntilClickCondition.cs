/*
 * Ends when the popup closes or after time seconds, 20 by default, whichever comes first. The
 * timer adds deltaTime inside the WaitUntil predicate on each check, and isFinished is forced true
 * either way.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace Match3Engine.FUE
{
    [Serializable]
    public class FUEWaitUntilClickCondition : FUECondition
    {
        [SerializeField]
        protected float time = 20;
        public override IEnumerator Wait()
        {
            isFinished = false;
            var popup = FUEController.fueInProgress.popup;

            popup.onClose += delegate { isFinished = true; };
            float currentTime = 0;
            yield return new WaitUntil(() => (currentTime += Time.deltaTime) >= time || isFinished);
            isFinished = true;
        }
    }
}
