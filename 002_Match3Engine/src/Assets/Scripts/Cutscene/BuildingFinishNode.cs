/*
 * Completes a timed build on a named building as an instant step. The building finishes its timed
 * build, its current skin is refreshed with the Progress transition, and all storage is saved. A
 * missing building turns the step into a no-op. ForceFinish performs the same completion without
 * calling Finish.
 */
using System;

namespace Assets.Scripts.Cutscene
{
    /// <summary>
    /// Finish building.
    /// </summary>
    [Serializable]
    [NodeGroup("Building")]
    public class BuildingFinishNode : BuildingBaseNode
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
            FinishTimedBuild();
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
            FinishTimedBuild();
        }

        private void FinishTimedBuild()
        {
            Building building = Building;
            if (building != null)
            {
                building.FinishTimedBuild();
                // The skin refresh comes after FinishTimedBuild, so the object shows the state
                // that call produced.
                building.UpdateGameObjectCurrentSkin(BuildingTransitionType.Progress);
                MonoSingleton<Core.StorageController>.Instance.SaveAll();
            }
        }

        #endregion
    }
}
