/*
 * Turns off raycasts on the mask's outer image so taps reach the UI beneath it, waits for
 * isFinished, then turns them back on. The flag is reset when the wait starts, so only a later
 * popup completion or an outside set, such as the booster button listener, ends it.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Match3Engine.FUE
{
    [Serializable]
    public class FUEWaitUntilButtonClickedStepData : FUECondition
    {
        public override IEnumerator Wait()
        {
            isFinished = false;
            FUEController.fueInProgress.mask.outImage.raycastTarget = false;
            var popup = FUEController.fueInProgress.popup;
            popup.onComplete += delegate { isFinished = true; };
            yield return new WaitUntil(() => isFinished);
            FUEController.fueInProgress.mask.outImage.raycastTarget = true;
        }
    }
}
