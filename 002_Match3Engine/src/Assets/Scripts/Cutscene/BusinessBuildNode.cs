/*
 * Force-builds a named business through the build manager as an instant step. Build calls Finish
 * itself, so Start and ForceFinish both end by finishing the node.
 */
using System;

namespace Assets.Scripts.Cutscene
{
    /// <summary>
    /// Build business.
    /// </summary>
    [NodeGroup("Building")]
    public class BusinessBuildNode : ActionNode
    {
        #region Variables

        /// <summary>
        /// Name of business.
        /// </summary>
        public String BusinessName;

        #endregion

        #region Methods

        /// <inheritdoc />
        public override void Start()
        {
            base.Start();
            Build();
        }

        /// <inheritdoc />
        public override void ForceFinish()
        {
            base.ForceFinish();
            Build();
        }

        /// <summary>
        /// Build executed.
        /// </summary> 
        private void Build()
        {
            // The business name is passed through unchanged, with no lookup before the build.
            GameController.Instance.BuildManager.ForceBuild(BusinessName);
            Finish();
        }

        #endregion
    }
}
