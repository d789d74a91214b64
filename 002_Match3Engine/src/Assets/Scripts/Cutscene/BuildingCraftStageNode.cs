/*
 * Advances a named building to the given craft stage through the location manager as an instant
 * step. Start advances and finishes, while ForceFinish advances without calling Finish.
 */
using System;

namespace Assets.Scripts.Cutscene
{
    
    /// <summary>
    /// Progress building craft stage.
    /// </summary>
    [Serializable]
    [NodeGroup("Building")]
    public class BuildingCraftStageNode : BuildingBaseNode
    {
        #region Variables

        /// <summary>
        /// Craft stage.
        /// </summary>
        public string CraftStage;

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
        public override void ForceFinish()
        {
            base.ForceFinish();
            StepProgress();
        }

        private void StepProgress()
        {
            // Unlike sibling nodes, this one does not look up the building; the name and stage go
            // straight to the location manager.
            GameController.Instance.Locations.ProgressCraftStage(BuildingName, CraftStage);
        }

        #endregion
    }
}
