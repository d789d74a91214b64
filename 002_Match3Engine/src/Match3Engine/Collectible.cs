/*
 * Abstract base for collectible chips: subclasses must implement the destroy handler, while tap
 * and view-switch reactions default to doing nothing.
 */
namespace Match3Engine
{
    public abstract class Collectible : ChipBehaviour, IDestroyHandler
    {
        /// <summary>
        /// The Collectible ID.
        /// </summary>
        public int cId;

        public abstract void DestroyChipFunction(bool destroyOption = false, bool notify = true);

        public virtual void TapReaction()
        {
        }

        public virtual void SwitchView()
        {
        }
    }
}
