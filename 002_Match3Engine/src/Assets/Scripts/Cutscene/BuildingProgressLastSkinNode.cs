/*
 * Progresses a named building using its last skin through the location manager as an instant step.
 * Start progresses and finishes, while ForceFinish progresses without calling Finish.
 */
using System;

namespace Assets.Scripts.Cutscene
{
    /// <summary>
    /// Progress building with last skin.
    /// </summary>
    [Serializable]
    [NodeGroup("Building")]
    public class BuildingProgressLastSkinNode : BuildingBaseNode
    {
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
            // Only the building name is passed; the location manager decides which skin counts as
            // the last one.
            GameController.Instance.Locations.ProgressLastSkinBuilding(BuildingName);
        }

        #endregion
    }
}
