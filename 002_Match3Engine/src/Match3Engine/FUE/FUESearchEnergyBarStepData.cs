/*
 * Targets the energy bar by returning the world position of its rainbow transform, with z dropped.
 */
using System;
using UnityEngine;

namespace Match3Engine.FUE
{
    [Serializable]
    public class FUESearchEnergyBarStepData : FUESearchItemStepData
    {
        public override Vector2 GetPosition()
        {
            var target = MonoSingleton<HUDController>.Instance.EnergyBarSlider.rainbow.position;
            return target;
        }
    }
}
