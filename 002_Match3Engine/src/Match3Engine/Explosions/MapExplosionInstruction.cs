/*
 * Explodes an offset map around a given slot, with strength set by an integer force. Do first
 * nudges chips from the optional impulse map. It then notifies IExplodeLogic listeners, plays
 * impulses and schedules ProcessExplode for each in-map slot, and explodes the center itself. Next
 * it pops a crush particle chosen by force from the pool at the center. Finally it waits for the
 * longest impulse delay.
 */
using System.Collections;
using Match3Engine.Core.EventSystem;
using Match3Engine.ObjectPool;
using UnityEngine;

namespace Match3Engine.Explosions
{
    public class MapExplosionInstruction : IExplosionInstruction
    {
		private readonly int[,] _explosionMap;
		private readonly int[,] _impulseMap;
		private readonly int _force;

		public MapExplosionInstruction(int[,] explosionMap, int[,] impulseMap, int force)
		{
			_explosionMap = explosionMap;
			_impulseMap = impulseMap;
			_force = force;
		}

		public IEnumerator Do(Slot center)
        {
            // Unlike MapExplosion, the nudge pass runs before the kill pass here.
            ImpulseProcess(center);
            
            float explosionMaxDelay = KillProcess(center);

            PoolManager pool = MonoSingleton<SessionAssistant>.Instance.Pool;
            // _force indexes Constants.BombCrushEffects, so it must be a valid index into that
            // array.
            string particle = Constants.BombCrushEffects[_force];
            pool.Pop(particle, new AutoPushParticleEffect.Memento
            { 
				position = center.transform.position,
				rotation = Quaternion.identity
            });

            yield return new WaitForSeconds(explosionMaxDelay);
        }
        
        private float KillProcess(Slot center)
        {
            int explosionSlotX = center.x;
            int explosionSlotY = center.y;

            EventManager.Notify<IExplodeLogic>(x =>
            {
                x.ProcessBombLogic(_explosionMap, explosionSlotX, explosionSlotY);
            });

	        float delayTimeByExplode = 0.0f;
	        float maxWaitDelay = 0.0f;
	        
	        for (int i = 0; i < _explosionMap.GetLength(0); i++)
	        {
		        Slot slot = FieldAssistant.main.GetSlot(explosionSlotX + _explosionMap[i, 0], explosionSlotY + _explosionMap[i, 1]);
		        if (slot != null)
		        {
			        Chip chip = slot.GetChip();
			        // The Unity bool conversion treats a destroyed chip like a missing one. Chips
			        // flagged collapseToPowerup are skipped, but their slot is still scheduled.
			        if (chip && !chip.collapseToPowerup)
			        {
				        Vector3 delta = (slot.transform.position - center.transform.position);
				        Vector3 impulse = delta.normalized;
				        float distance = delta.magnitude;
				        // There is no offset here: force 2 at distance 1 gives 3, and the center
				        // slot at distance 0 gives infinity, which the next check filters out.
				        float impulsePower = (_force + 1) / distance;

				        bool impulseEnable = chip.explosionStressEnable;

				        // An infinite power at the center, or disabled stress, plays no impulse
				        // and resets the delay to 0 for this slot.
				        if (impulseEnable && !float.IsInfinity(impulsePower))
				        {
					        delayTimeByExplode = chip.PlayImpulse(impulse, impulsePower, 0.2f);
					        maxWaitDelay = maxWaitDelay < delayTimeByExplode ? delayTimeByExplode : maxWaitDelay;
				        }
				        else
				        {
					        delayTimeByExplode = 0f;
				        }
			        }

			        InvokeHelper.Invoke(slot.ProcessExplode, delayTimeByExplode);
		        }
	        }

	        // The center is exploded immediately. This is in addition to any delayed
	        // ProcessExplode the loop scheduled for it when the map contains offset (0, 0).
	        center.ProcessExplode();

	        return maxWaitDelay;
        }

		private void ImpulseProcess(Slot center)
		{
            if (_impulseMap == null)
	            return;

			int explosionSlotX = center.x;
			int explosionSlotY = center.y;
		
			for (int i = 0; i < _impulseMap.GetLength(0); i++)
			{
				Slot slot = FieldAssistant.main.GetSlot(explosionSlotX + _impulseMap[i, 0], explosionSlotY + _impulseMap[i, 1]);
				if (slot != null && slot.EmptyAbilityList)
				{
					Chip chip = slot.GetChip();
					if (chip != null && chip.explosionStressEnable)
					{
						Vector3 delta = (slot.transform.position - center.transform.position);
						Vector3 impulse = delta.normalized;
						float dist = delta.magnitude;
						// For example, force 1 at distance 2 gives 2 / 2 * 0.5 = 0.5, so power
						// rises with distance.
						float impulsePower = dist / (_force + 1) * 0.5f;
						chip.PlayImpulse(impulse, impulsePower, 0.2f);
					}
				}
			}
		}
	}
}
