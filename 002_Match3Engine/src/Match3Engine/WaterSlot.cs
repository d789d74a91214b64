/*
 * Water tile on a slot that holds no chip and draws a border on edges that face slots without
 * water. Initialize and OnSessionCreate both cache the tile and set id 1018. OnSessionCreate also
 * reports a collect when the session still wants that item.
 */
using UnityEngine;

namespace Match3Engine
{
    public class WaterSlot : Immovable
    {
        public Slot slot;

        [SerializeField]
        private BorderedTile _border;

        public override Chip GetChip()
        {
            // Always null: water never reports a chip.
            return null;
        }

        public override void Initialize()
        {
            FieldAssistant.main.CacheItem(this);
            id = 1018;
            UpdateBorder();
        }

        void OnDestroy()
        {
            FieldAssistant.main.RemoveCachedItem(this);
        }

        public void OnSessionCreate()
        {
            FieldAssistant.main.CacheItem(this);
            id = 1018;
            if (SessionAssistant.Instance.logic.IsItemToCollect(id))
            {
                var data = new CollectItemData {
                    id = id, 
                    item = this.transform, 
                    bornPos = this.transform.position,
                    simple = true
                };
                SessionAssistant.Instance.logic.Collect(data);
            }
            UpdateBorder();
        }

        public void UpdateBorder()
        {
            if (slot != null)
            {
                foreach (var pair in Utils.DirMap)
                {
                    var (dx, dy) = (pair.Value[0], pair.Value[1]);

                    var dest = FieldAssistant.main.GetSlot(slot.x + dx, slot.y + dy);
                    // An edge is marked when the neighbour slot is missing or has no water.
                    var waterChanged = dest == null || dest.GetWater() == null;
                    _border.Env[pair.Key] = waterChanged;
                }
                _border.UpdateState();
            }
        }
    }
}
