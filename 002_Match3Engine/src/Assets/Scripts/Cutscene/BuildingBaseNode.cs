using System;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    /// <summary>
    /// Base building modifly node.
    /// </summary>
    [Serializable]
    [NodeGroup("Building")]
    public class BuildingBaseNode : ActionNode
    {
        #region Variables

        /// <summary>
        /// Building name.
        /// </summary>
        public string BuildingName;

        /// <summary>
        /// Time in seconds a derived node waits before finishing. It is zero unless
        /// CalculateDuration is overridden.
        /// </summary>
        protected float _duration;
        #endregion

        #region Methods

        /// <summary>
        /// Get building object.
        /// </summary>
        protected Building Building
        {
            get
            {
                // Yields null while no locations are loaded, so every caller has to check the
                // result before using the building.
                return GameController.Instance.Locations == null ? 
                    null : 
                    GameController.Instance.Locations.GetBuildingByName(BuildingName);
            }
        }

        /// <summary>
        /// Open speed up timer window.
        /// </summary>
        protected void OpenSpeedUpWindow()
        {
            UISpeedUpPopup speedUp = MonoSingleton<UIMainController>.Instance.GetWindow<UISpeedUpPopup>("SpeedUpPopup");
            // The popup callback does nothing, so closing the speed-up window never moves the
            // cutscene on.
            speedUp.OpenPopup(x => { }, ParentQuest);
        }

        /// <summary>
        /// Calcualte max duration of universal trainstion.
        /// </summary>
        protected virtual void CalculateDuration()
        {
            // The base transition has no length, so nodes that wait on _duration finish on their
            // first update.
            _duration = 0;
        }

        #endregion
    }
}
