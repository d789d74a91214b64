/*
 * Progresses a named building to ProgressSkin through the location manager and finishes in the
 * same Start call, without waiting for transition animations. ForceFinish applies the same
 * progress without calling Finish.
 */
using System;

namespace Assets.Scripts.Cutscene
{
    /// <summary>
    /// Progress building.
    /// </summary>
    [Serializable]
    [NodeGroup("Building")]
    public class BuildingProgressNode : BuildingBaseNode
    {
        #region Variables

        /// <summary>
        /// Progress skin.
        /// </summary>
        public string ProgressSkin;

        #endregion

        #region Methods

        /// <inheritdoc />
        public override void Start()
        {
            base.Start();
            StepProgress();
            Finish();
        }

        /// <inheritdoc />
        public override void Finish()
        {
            base.Finish();
        }

        /// <inheritdoc />
        public override void Update()
        {
        }

        /// <inheritdoc />
        public override void ForceFinish()
        {
            base.ForceFinish();
            StepProgress();
        }

        private void StepProgress()
        {
            // Both Start and ForceFinish route here, so a skipped node leaves the building in the
            // same state as a played one.
            GameController.Instance.Locations.ProgressBuilding(BuildingName, ProgressSkin);
        }

        #endregion
    }
}
