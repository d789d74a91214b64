/*
 * Turns its chip into an inert placeholder. On Awake it sets the chip type and locks swapping,
 * destroying, matching, gravity and replacement. It stays in the field's item cache until
 * destroyed.
 */
namespace Match3Engine
{
    public class Empty : ChipBehaviour, IDestroyHandler
    {
        private Chip chip;

        private void Awake()
        {
            chip = GetComponent<Chip>();
            chip.chipType = "Empty";

            chip.LockSwap = true;
            chip.LockDestroy = true;
            chip.LockMatch = true;
            chip.LockGravity = true;
            chip.LockReplace = true;

            FieldAssistant.main.CacheItem(this);
        }
        
        private void OnDestroy()
        {
            FieldAssistant.main.RemoveCachedItem(this);
        }

        public override Chip GetChip()
        {
            return chip;
        }

        /// <summary>
        /// Does nothing, so destroy requests leave the placeholder in place.
        /// </summary>
        public void DestroyChipFunction(bool destroyOption = false, bool notify = true)
        {
        }
    }   
}
