/*
 * Progresses a named building to ProgressSkin and keeps the node running until the longest
 * matching transition animation has played. StepProgress triggers the progress and then measures
 * that duration. Update adds frame time against it and finishes once it is exceeded.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    /// <summary>
    /// Progress building.
    /// </summary>
    [Serializable]
    [NodeGroup("Building")]
    public class BuildingNode : BuildingBaseNode
    {
        #region Variables

        /// <summary>
        /// Progress skin.
        /// </summary>
        public string ProgressSkin;
        private float _time;

        #endregion

        #region Methods

        /// <inheritdoc />
        public override void Start()
        {
            base.Start();
            StepProgress();
            _time = 0.0f;
        }

        /// <inheritdoc />
        public override void Update()
        {
            base.Update();
            // The strict comparison means even a zero duration takes one frame: the first Update
            // adds deltaTime, and the next one finishes.
            if(_time > _duration)
                Finish();
            else
            {
                _time += Time.deltaTime;
            }
        }

        /// <inheritdoc />
        public override void ForceFinish()
        {
            base.ForceFinish();
            StepProgress();
        }

        private void StepProgress()
        {
            GameController.Instance.Locations.ProgressBuilding(BuildingName, ProgressSkin);
            CalculateDuration();
        }

        protected override void CalculateDuration()
        {
            _duration = 0f;
            var transitions = this.Building.Object.GetComponentsInChildren<BuildingTransitionAnimation>();
            if(transitions == null || transitions.Length == 0)
                return;

            // Only transitions whose target skin equals ProgressSkin count. For example, matching
            // durations of 0.5 and 1.2 give 1.2, and no match gives 0.
            _duration = transitions.Where(x => x.targetSkinName.Equals(ProgressSkin)).Select(x => x.Duration).DefaultIfEmpty(0f).Max();
        }
        #endregion
    }
}
