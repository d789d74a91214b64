/*
 * Serializable preset asset that stores the stage layout of a line event as parallel per-stage
 * lists, read through getters.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Presets
{
    /// <summary>
    /// Stage markers of a line event: one position, completed size and rotation per stage, and the
    /// 1-based stages that hold a gift.
    /// </summary>
    [Serializable]
    [CreateAssetMenu(menuName = "Presets/LineEventPointsPresetData")]
    public class LineEventPointsPresetData : PresetData
    {
        [SerializeField]
        private UIEventStateElement pointItemTemplate;
        /// <summary>
        /// Index i of this list, the sizes list and the rotations list all describe stage i+1.
        /// Nothing here checks that the lists have the same length.
        /// </summary>
        [SerializeField]
        private List<Vector2> stagePointsPositions = new List<Vector2>();
        [SerializeField]
        private List<Vector2> stagePointsCompletedSizes = new List<Vector2>();
        [SerializeField]
        private List<float> stagePointsCompletedZEulers = new List<float>();
        /// <summary>
        /// Stage numbers start at 1, so 1 marks the first entry of the position list.
        /// </summary>
        [SerializeField]
        private List<int> giftPoints = new List<int>();

        public UIEventStateElement PointItemTemplate
        {
            get { return pointItemTemplate; }
        }

        /// <summary>
        /// The getters return the serialized lists themselves, so a caller that changes one changes
        /// the asset's data.
        /// </summary>
        public List<Vector2> StagePointsPositions
        {
            get { return stagePointsPositions; }
        }

        public List<Vector2> StagePointsCompletedSizes
        {
            get { return stagePointsCompletedSizes; }
        }

        public List<float> StagePointsCompletedZEulers
        {
            get { return stagePointsCompletedZEulers; }
        }

        public List<int> GiftPoints
        {
            get { return giftPoints; }
        }
    }
}
