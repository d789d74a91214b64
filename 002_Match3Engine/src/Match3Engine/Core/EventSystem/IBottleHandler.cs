using UnityEngine;

namespace Match3Engine.Core.EventSystem
{
    /// <summary>
    /// Interface for classes with bottle event handle resposibility
    /// </summary>
    public interface IBottleHandler : IEventHandler
    {
        /// <summary>
        /// Calls when on filled with energy bottle
        /// </summary>
        /// <param name="bottle">Instance of energy bottle</param>
        void OnFill(EnergyBottle bottle);

        /// <summary>
        /// Calls on changed when over lean filled with energy bottle
        /// </summary>
        /// <param name="bottle">Instance of energy bottle</param>
        void OnChange(EnergyBottle bottle);

        /// <summary>
        /// Calls on start filling energy bottle
        /// </summary>
        /// <param name="bottle">Instance of energy bottle</param>
        void OnStartFilling(EnergyBottle bottle);

        /// <summary>
        /// Calls on finish filling energy bottle
        /// </summary>
        /// <param name="bottle">Instance of energy bottle</param>
        void OnFinishFilling(EnergyBottle bottle);
    }
}
