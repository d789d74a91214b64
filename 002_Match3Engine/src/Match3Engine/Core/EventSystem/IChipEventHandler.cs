using UnityEngine;

namespace Match3Engine.Core.EventSystem
{
    /// <summary>
    /// Interface for classes with chip event hadle resposibility
    /// </summary>
    public interface IChipEventHandler : IEventHandler
    {
        /// <summary>
        /// Calls on created chip.
        /// </summary>
        /// <param name="chip">Instance of Chip</param>
        void OnCreated(Chip chip);

        /// <summary>
        /// Calls on destroyed chip.
        /// </summary>
        /// <param name="chip">Instance of Chip</param>
        void OnDestroyed(Chip chip);
    }
}
