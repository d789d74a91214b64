/*
 * A wall between two adjacent slots, kept in the field cache while it exists. Initialize places it
 * on the top side of slot (x, y) when h is true, and otherwise on its right side. It destroys
 * itself when either that slot or the neighbour across the wall does not exist.
 */
using UnityEngine;

namespace Match3Engine
{
    public class Wall : MonoBehaviour
    {
        public bool h;

        public int x = 4;

        public int y = 3;

        private void Awake()
        {
            FieldAssistant.main.CacheItem(this);
        }

        private void OnDestroy()
        {
            FieldAssistant.main.RemoveCachedItem(this);
        }

        public void Initialize()
        {
            var thisSlot = FieldAssistant.main.GetSlot(x, y);

            if (h)
            {
                var thatSlot = FieldAssistant.main.GetSlot(x, y + 1);
                if (!TrySetBetweenSlots(thisSlot, thatSlot, Side.Top))
                {
                    Destroy(gameObject);
                }
            }
            if (!h)
            {
                var thatSlot = FieldAssistant.main.GetSlot(x + 1, y);
                if (!TrySetBetweenSlots(thisSlot, thatSlot, Side.Right))
                {
                    Destroy(gameObject);
                }
            }
        }

        public bool TrySetBetweenSlots(Slot thisSlot, Slot thatSlot, Side thisSide)
        {
            if (!thisSlot || !thatSlot)
            {
                return false;
            }
            // Only the first slot records the wall; the neighbour is checked only for existence.
            thisSlot.SetWall(thisSide, this);
            return true;
        }

        public void Remove()
        {
            // Deactivating does not run OnDestroy, so a removed wall stays in the field cache.
            gameObject.SetActive(false);
        }
    }
}
