/*
 * Particle effect object that returns itself to the session pool once its main particle system's
 * duration has passed. A coroutine timer is started on Start and again each time the pool hands
 * the object out, through OnPoolExit. The pool calls OnPoolEnter to stop the particles and
 * deactivate the object. The nested Memento carries the position and rotation that the pool
 * applies when it pops the effect, and the effect can also capture its current transform into one.
 */
namespace Match3Engine.ObjectPool
{
    using System.Collections;
    using Core.ObjectPool;
    using Memento;
    using UnityEngine;

    public class AutoPushParticleEffect : MonoBehaviour, IPoolObject, IOriginator
    {
        [SerializeField]
        private ParticleSystem particles;

        [SerializeField]
        private ParticleSystem[] childParticles;

        /// <summary>
        /// Set in OnDestroy so that Destroy does not try to destroy an object Unity has already
        /// destroyed.
        /// </summary>
        private bool _destroyed;

        private void Awake()
        {
            _destroyed = false;
        }

        private void Start()
        {
            PushOnFinish();
        }

        private void OnDestroy()
        {
            // Stops a pending push-back timer so it cannot fire after the object is gone.
            StopAllCoroutines();
            _destroyed = true;
        }

        public void OnPoolEnter()
        {
            particles.Stop();

            gameObject.SetActive(false);
        }

        public void OnPoolExit()
        {
            gameObject.SetActive(true);

            particles.Play();
            // Child systems are restarted one by one, alongside the main system.
            if(childParticles.Length > 0)
            {
                foreach(var particle in childParticles)
                {
                    particle.Play();
                }
            }

            PushOnFinish();
        }

        public void Destroy()
        {
            // Called by the pool manager when an item is pushed to a group it does not know.
            if (!_destroyed)
            {
                Destroy(gameObject);
            }
        }

        public IMemento GetState()
        {
            return new Memento(this);
        }

        public void SetState(IMemento state)
        {
            state.Restore(this);
        }

        private void PushOnFinish()
        {
            // Pushes under the object's own name as the group. If no pool group has that name, the
            // pool manager destroys the object instead of storing it.
            StartCoroutine(PushOnFinishRoutine(() => MonoSingleton<SessionAssistant>.Instance.Pool.Push(name, this), particles.main.duration));
        }

        private IEnumerator PushOnFinishRoutine(System.Action toInvoke, float delay)
        {
            yield return new WaitForSeconds(delay);
            // The push goes through EventHelper.SafeCall instead of being invoked directly.
            EventHelper.SafeCall(toInvoke);
        }

        private void clt()
        {
            MonoSingleton<SessionAssistant>.Instance.Pool.Push(name, this);
        }

        public class Memento : IMemento
        {
            public Vector3 position;
            public Quaternion rotation;

            public Memento() { }

            public Memento(AutoPushParticleEffect originator)
            {
                position = originator.transform.position;
                rotation = originator.transform.rotation;
            }

            /// <summary>
            /// The originator must be an AutoPushParticleEffect. Any other type throws
            /// InvalidCastException on the cast.
            /// </summary>
            public void Restore(IOriginator originator)
            {
                var effect = (AutoPushParticleEffect)originator;
                effect.transform.position = position;
                effect.transform.rotation = rotation;
            }
        }
    }
}
