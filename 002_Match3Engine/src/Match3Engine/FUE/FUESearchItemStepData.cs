/*
 * Step data for one UI target whose position is found at runtime.
 */
using System;
using UnityEngine;

namespace Match3Engine.FUE
{
    [Serializable]
    public abstract class FUESearchItemStepData : FUEWithAdditionalItemsStepData
    {
        public abstract Vector2 GetPosition();
    }
}
