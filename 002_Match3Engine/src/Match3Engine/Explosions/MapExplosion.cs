/*
 * Runs a bomb's explosion over an offset map centred on the bomb's slot. First it notifies
 * IExplodeLogic listeners with the map and coordinates. Then it plays impulses on qualifying chips
 * and schedules each in-map slot's ProcessExplode after its chip's delay. An optional second map
 * then nudges nearby chips. If the bomb's id is an item to collect, a "FlyEnergy" collect is
 * started from the bomb's position. The coroutine finally waits for the longest impulse delay.
 * Strength is derived from the bomb's Radius + 1 instead of a stored force.
 */
using System.Collections;
using Match3Engine.Core.EventSystem;
using UnityEngine;

namespace Match3Engine.Explosions
{
    public class MapExplosion : IExplosion
    {
	    private readonly int[,] _explosionMap;
        private readonly int[,] _impulseMap;
        
        public MapExplosion(int[,] explosionMap, int[,] impulseMap)
        {
            _explosionMap = explosionMap;
            _impulseMap = impulseMap;
        }

        public virtual IEnumerator Do(Bomb context)
        {
            // Stress must run before the wait below because it computes the delay; the impulse
            // pass only animates.
            float explosionMaxDelay = DoExplosionStress(context);
            DoExplosionImpulse(context);
            
            if (MonoSingleton<SessionAssistant>.Instance.logic.IsItemToCollect(context.id))
            {
                CollectItemData data = new CollectItemData
                {
                    id = context.id,
                    item = context.transform,
                    bornPos = context.transform.position,
                    prefabName = "FlyEnergy",
                    simple = true
                };

                MonoSingleton<SessionAssistant>.Instance.logic.Collect(data);
            }

            yield return new WaitForSeconds(explosionMaxDelay);
        }

        private float DoExplosionStress(Bomb context)
        {
            Bomb tempContext = context;
            int explosionSlotX = tempContext.parentSlot.slot.x;
            int explosionSlotY = tempContext.parentSlot.slot.y;

            // Listeners get the whole map and the center before any slot in it is exploded.
            EventManager.Notify<IExplodeLogic>(x =>
            {
                x.ProcessBombLogic(_explosionMap, explosionSlotX, explosionSlotY);
            });

            FieldAssistant tempFieldAssistant = FieldAssistant.main;
        
            float delayTimeByExplode = 0.0f;
            float maxWaitDelay = 0.0f;
        
            for (int i = 0; i < _explosionMap.GetLength(0); i++)
            {
                Slot slot = tempFieldAssistant.GetSlot(explosionSlotX + _explosionMap[i, 0], explosionSlotY + _explosionMap[i, 1]);
            
                if (slot != null)
                {
                    Chip chip = slot.GetChip();

                    // Slots with abilities, empty slots and chips flagged collapseToPowerup get no
                    // impulse, but their ProcessExplode is still scheduled below, using whatever
                    // delay the loop last set.
                    if (slot.EmptyAbilityList && chip != null && !chip.collapseToPowerup)
                    {
                        Vector3 delta = (slot.transform.position - context.parentSlot.slot.transform.position);
                        Vector3 impulse = delta.normalized;
                        float dist = delta.magnitude;
                        // For example, Radius 1 at distance 1 gives 2 / 1.05 ≈ 1.9, and at the
                        // center (distance 0) it gives 40. The 0.05 avoids a divide by zero.
                        float impulsePower = (context.Radius + 1) / (dist + 0.05f);

                        if (0.05f < impulsePower)
                        {
                            // With explosionStressEnable off, the chip gets no impulse and
                            // delayTimeByExplode keeps its previous value.
                            if (slot.GetChip().explosionStressEnable) 
                            {
                                delayTimeByExplode = chip.PlayImpulse(impulse, impulsePower, 0.2f);
                                maxWaitDelay = maxWaitDelay < delayTimeByExplode ? delayTimeByExplode : maxWaitDelay;
                            }
                        }
                        else
                        {
                            delayTimeByExplode = 0f;
                        }
                    }

                    InvokeHelper.Invoke(slot.ProcessExplode, delayTimeByExplode);
                }
            }

            return maxWaitDelay;
        }

        private void DoExplosionImpulse(Bomb context)
        {
            // A null impulse map simply skips the nudge pass.
            if (_impulseMap == null)
                return;
        
            Bomb tempContext = context;
            int explosionSlotX = tempContext.parentSlot.slot.x;
            int explosionSlotY = tempContext.parentSlot.slot.y;
		
            for (int i = 0; i < _impulseMap.GetLength(0); i++)
            {
                Slot slot = FieldAssistant.main.GetSlot(explosionSlotX + _impulseMap[i, 0], explosionSlotY + _impulseMap[i, 1]);
                
                if (slot != null && slot.EmptyAbilityList)
                {
                    Chip chip = slot.GetChip();
                    
                    if (chip != null && chip.explosionStressEnable)
                    {
                        // Distance here is measured from the bomb's own transform, while the
                        // stress pass measures from its slot's transform.
                        Vector3 delta = (slot.transform.position - context.transform.position);
                        Vector3 impulse = delta.normalized;
                        float dist = delta.magnitude;
                        // For example, Radius 1 at distance 2 gives 2 / 2 * 0.5 = 0.5, so farther
                        // chips are pushed harder.
                        float impulsePower = dist / (context.Radius + 1) * 0.5f;
                        
                        chip.PlayImpulse(impulse, impulsePower, 0.2f);
                    }
                }
            }
        }
    }   
}
