/*
 * Targets the booster panel by converting its rect centre from local space into world space.
 */
using System;
using UnityEngine;

namespace Match3Engine.FUE
{
    [Serializable]
    public class FUESearchBoosterPanelStepData : FUESearchItemStepData
    {
        public override Vector2 GetPosition()
        {
            var rect = MonoSingleton<HUDController>.Instance.BoosterPanelTrans.TargetElement;
            return rect.TransformPoint(rect.rect.center);
        }
    }
}
