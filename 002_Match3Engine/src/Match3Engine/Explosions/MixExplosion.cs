/*
 * Explodes every slot in a map at once, with no impulse or delay, after notifying IExplodeLogic
 * listeners. If the bomb's id is an item to collect, it starts a "FlyEnergy" collect. It then
 * credits the bomb's energy and coin value and yields a single frame. Subclasses supply the map
 * and may override the reported radius.
 */
using System.Collections;
using Match3Engine.Core;
using Match3Engine.Core.EventSystem;
using Match3Engine.Memento;
using Match3Engine.ObjectPool;
using UnityEngine;

namespace Match3Engine.Explosions
{
    public class MixExplosion : IExplosion
    {
        private readonly int[,] _explosionMap;
        
        public MixExplosion(int[,] explosionMap)
        {
            _explosionMap = explosionMap;
        }

        public virtual IEnumerator Do(Bomb context)
        {
	        DoExplosionStress(context);
            
	        if (MonoSingleton<SessionAssistant>.Instance.logic.IsItemToCollect(context.id))
	        {
		        CollectItemData data = new CollectItemData
		        {
			        id = context.id,
			        item = context.transform,
			        bornPos = context.transform.position,
			        prefabName = "FlyEnergy"
		        };

		        MonoSingleton<SessionAssistant>.Instance.logic.Collect(data);
	        }

	        // This credit runs on every explosion, whether or not the item collect above was
	        // started.
	        MonoSingleton<SessionAssistant>.Instance.logic.CollectEnergy(context.Energy, context.CoinsValue, context.transform, true);
	        
	        // Slots were exploded synchronously, so one frame is the only wait.
	        yield return null;
        }

        private void DoExplosionStress(Bomb context)
        {
            Bomb tempContext = context;
            int explosionSlotX = tempContext.parentSlot.slot.x;
            int explosionSlotY = tempContext.parentSlot.slot.y;

            FieldAssistant tempFieldAssistant = FieldAssistant.main;
            
            EventManager.Notify<IExplodeLogic>(x =>
            {
                x.ProcessBombLogic(_explosionMap, explosionSlotX, explosionSlotY);
            });

            for (int i = 0; i < _explosionMap.GetLength(0); i++)
            {
                Slot slot = tempFieldAssistant.GetSlot(explosionSlotX + _explosionMap[i, 0], explosionSlotY + _explosionMap[i, 1]);
                if (slot != null)
                {
                    slot.ProcessExplode();
                }
            }
        }

        public virtual ExplosionRadius GetExplosionRadius()
        {
	        // The base reports a default-constructed radius; subclasses override it with their own
	        // values.
	        return new ExplosionRadius();
        }
    }   
}
