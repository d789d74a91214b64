/*
 * Cross-shaped mix explosion. It plays the "Ray_cross_once" particle at the bomb and waits 0.15
 * seconds. It then runs the base explosion over the bomb's row and column out to 10 cells each
 * way, plus the bomb's own cell.
 */
using System.Collections;
using Match3Engine.Core;
using Match3Engine.Core.EventSystem;
using Match3Engine.Memento;
using Match3Engine.ObjectPool;
using UnityEngine;

namespace Match3Engine.Explosions
{
    public class MixExplosion_0_0_Cross : MixExplosion
    {
        /// <summary>
        /// The static readonly map is initialised before any instance constructor runs, so base
        /// receives the filled array.
        /// </summary>
        public MixExplosion_0_0_Cross() : base(_explosionMap)
        {
        }

        public override IEnumerator Do(Bomb context)
        {
            PoolManager pool = MonoSingleton<SessionAssistant>.Instance.Pool;
            string particle = "Ray_cross_once";
            pool.Pop(particle, new AutoPushParticleEffect.Memento
            { 
	            position = context.transform.position,
	            rotation = Quaternion.identity
            });

            yield return new WaitForSeconds(0.15f);
            
            // Unity runs a yielded IEnumerator as a nested coroutine, so this waits until the base
            // explosion finishes.
            yield return base.Do(context);
		}
        
        public override ExplosionRadius GetExplosionRadius()
        {
	        return new ExplosionRadius{ radiusA = 0, radiusB = 0 };
        }
        
        /// <summary>
        /// 41 offsets: 10 up, 10 left, the center, 10 right and 10 down. Any offset beyond the
        /// field edge yields a null slot and is skipped.
        /// </summary>
        private static readonly int[,] _explosionMap = new int[,]
        {
	        {0, -10},
	        {0, -9},
	        {0, -8},
	        {0, -7},
	        {0, -6},
	        {0, -5},
	        {0, -4},
	        {0, -3},
	        {0, -2},
	        {0, -1},
	        {-10, 0},
	        {-9, 0},
	        {-8, 0},
	        {-7, 0},
	        {-6, 0},
	        {-5, 0},
	        {-4, 0},
	        {-3, 0},
	        {-2, 0},
	        {-1, 0},
	        {0, 0},
	        {1, 0},
	        {2, 0},
	        {3, 0},
	        {4, 0},
	        {5, 0},
	        {6, 0},
	        {7, 0},
	        {8, 0},
	        {9, 0},
	        {10, 0},
	        {0, 1},
	        {0, 2},
	        {0, 3},
	        {0, 4},
	        {0, 5},
	        {0, 6},
	        {0, 7},
	        {0, 8},
	        {0, 9},
	        {0, 10}
        };
    }   
}
