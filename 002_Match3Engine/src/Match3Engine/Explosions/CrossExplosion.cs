/*
 * Explodes the slots listed in an offset map around a center slot and can also nudge chips listed
 * in a second map. Do returns a coroutine that waits for the longest impulse animation. Each map
 * row is an (x, y) offset added to the center's grid coordinates. Offsets that fall off the field
 * give a null slot and are skipped. Force and duration are fixed at construction.
 */
using System.Collections;
using UnityEngine;

namespace Match3Engine.Explosions
{
    public class CrossExplosion
    {
		private readonly int[,] _explosionMap;
		private readonly int[,] _impulseMap;
		private readonly float _force;
		private readonly float _duration;
		
		public CrossExplosion(int[,] explosionMap, int[,] impulseMap, float force, float duration)
		{
			_explosionMap = explosionMap;
			_impulseMap = impulseMap;
			_force = force;
			_duration = duration;
		}

		/// <summary>
		/// Explode centerSlot and all slots in current map
		/// </summary>
		public IEnumerator Do(Slot explosionSlot)
		{
			// The stress pass runs first because it produces the delay the coroutine waits on; the
			// impulse pass adds no wait.
			float explosionMaxDelay = DoExplosionStress(explosionSlot);
			
			if (_impulseMap != null)
			{
				DoExplosionImpulse(explosionSlot);
			}
			
			yield return new WaitForSeconds(explosionMaxDelay);
		}

		private float DoExplosionStress(Slot centerSlot)
        {
            float delayTimeByExplode = 0.0f;
            float maxWaitDelay = 0.0f;
            
            // take all positions around centerSlot and explode it 
            for (int i = 0; i < _explosionMap.GetLength(0); i++)
            {
                Slot slot = FieldAssistant.main.GetSlot(centerSlot.x + _explosionMap[i, 0], centerSlot.y + _explosionMap[i, 1]);
                if (slot != null)
                {
                    Chip affectedChip = slot.GetChip();
                    
                    if (affectedChip != null)
                    {
                        Vector3 delta = (slot.transform.position - centerSlot.transform.position);
                        Vector3 impulse = delta.normalized;
                        float dist = delta.magnitude;
                        // The 0.05 keeps the center slot (distance 0) from dividing by zero. For
                        // example, force 2 at distance 1 gives 2 / 1.05 ≈ 1.9, and at the center
                        // it gives 40.
                        float impulsePower = _force / (dist + 0.05f);
                        if (0.05f < impulsePower)
                        {
                            delayTimeByExplode = affectedChip.PlayImpulse(impulse, impulsePower, _duration);
                            maxWaitDelay = maxWaitDelay < delayTimeByExplode ? delayTimeByExplode : maxWaitDelay;
                        }
                        else
                        {
                            // When a slot has no chip, delayTimeByExplode is not reset and keeps
                            // the value set for the previous slot in the loop.
                            delayTimeByExplode = 0.0f;
                        }
                    }

                    // Each slot's ProcessExplode is deferred by the delay PlayImpulse returned for
                    // its chip, so nearer and farther slots can explode at different times.
                    InvokeHelper.Invoke(slot.ProcessExplode, delayTimeByExplode);
                }
            }

            return maxWaitDelay;
        }

        private void DoExplosionImpulse(Slot explosionSlot)
		{
			for (int i = 0; i < _impulseMap.GetLength(0); i++)
			{
				Slot slot = FieldAssistant.main.GetSlot(explosionSlot.x + _impulseMap[i, 0], explosionSlot.y + _impulseMap[i, 1]);
				if (slot != null)
				{
					Chip affectedChip = slot.GetChip();
					
					if (affectedChip != null)
					{
						Vector3 delta = (slot.transform.position - explosionSlot.transform.position);
						Vector3 impulse = delta.normalized;
						float dist = delta.magnitude;
						// Here power grows with distance instead of shrinking. For example,
						// distance 2 with force 4 gives 2 / 4 * 0.5 = 0.25.
						float impulsePower = dist / _force * 0.5f;
						affectedChip.PlayImpulse(impulse, impulsePower, _duration);
					}
				}
			}
        }
    }
}
