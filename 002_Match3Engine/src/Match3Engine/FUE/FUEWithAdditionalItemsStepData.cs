/*
 * Step data that also lists extra items to create, plus a list of offsets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Match3Engine.FUE
{
    [Serializable]
    public abstract class FUEWithAdditionalItemsStepData : FUEBaseStepData
    {
        public List<AdditionalItem> additionalItems = new List<AdditionalItem>();
        public List<Vector2> additionalItemsOffset = new List<Vector2>();
    }
}
