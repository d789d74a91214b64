/*
 * A pearl chip that is collected once it rests over a collector. Each frame, if it is not moving,
 * sits in a slot with a collector, gravity is allowed and neither it nor its slot is swap-locked,
 * Update starts CollectChipFunction. After 0.1 seconds, that hands the chip to the logic's Collect
 * if its id is still to be collected, then removes and destroys it. Matching copies its flag into
 * the base chip's matching field and keeps the session's matching counter in step.
 */
using System.Collections;
using UnityEngine;

namespace Match3Engine
{
    public class PearlChip : Chip
    {
        private bool _matching;
        
        public bool Matching
        {
            get => _matching;

            set
            {
                // Setting the same value returns early, so the session counter moves only once per
                // real change.
                if(value == _matching)
                    return;

                matching = _matching = value;
                if (_matching)
                    MonoSingleton<SessionAssistant>.Instance.matching++;
                else
                    MonoSingleton<SessionAssistant>.Instance.matching--;
            }
        }
        
        protected override void Awake()
        {
            base.Awake();
            FieldAssistant.main.CacheItem(this);
        }

        protected override void Update()
        {
            base.Update();

            if (move)
                return;

            if (parentSlot == null)
                return;

            // Waiting is required while the slot below has no collector, while the session blocks
            // gravity, or while a swap lock is held.
            if (parentSlot.slot.GetCollector() == null) 
                return;

            if (!MonoSingleton<SessionAssistant>.Instance.CanIGravity())
                return;

            if (parentSlot.slot.LockSwap || LockSwap)
                return;
            
            StartCoroutine(CollectChipFunction());
        }

        protected override bool DoExplode()
        {
            return false;
        }
        
        private IEnumerator CollectChipFunction()
        {
            Matching = true;
            yield return new WaitForSeconds(0.1f);

            // If the id is no longer to be collected, the pearl stays on the field and Matching is
            // cleared, lowering the counter again.
            if (MonoSingleton<SessionAssistant>.Instance.logic.IsItemToCollect(id))
            {
                var data = new CollectItemData
                {
                    id = id
                    , item = transform
                    , bornPos = transform.position
                    , upScale = 1
                };
        
                MonoSingleton<SessionAssistant>.Instance.logic.Collect(data);
                
                AudioAssistant.Shot("JamBottom");

                Matching = false;
                
                ParentRemove();
                Destroy(gameObject);
                
                yield break;
            }

            Matching = false;
        }
    }
}
