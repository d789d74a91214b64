/*
 * Pooled particle effect. The pool deactivates it on entry and reactivates it on exit. Its Memento
 * records position and rotation, which SetState writes back to the transform.
 */
using Match3Engine.Core.ObjectPool;
using Match3Engine.Memento;
using UnityEngine;

namespace Match3Engine.ObjectPool
{
	public class ManualPushParticleEffect : MonoBehaviour, IPoolObject, IOriginator
	{
		[SerializeField] private ParticleSystem particles;

		private bool _destroyed;

		#region Lifecycle

		private void Awake()
		{
			_destroyed = false;
		}

		private void OnDestroy()
		{
			// Set when Unity destroys the object, so the pool's Destroy call does not destroy it a
			// second time.
			_destroyed = true;
		}

		#endregion

		#region IPoolObject

		public void OnPoolEnter()
		{
			gameObject.SetActive(false);
		}

		public void OnPoolExit()
		{
			gameObject.SetActive(true);
		}

		public void Destroy()
		{
			if (!_destroyed)
			{
				Destroy(gameObject);
			}
		}

		#endregion

		#region IOriginator

		public IMemento GetState()
		{
			return new Memento(this);
		}

		public void SetState(IMemento state)
		{
			state.Restore(this);
		}

		#endregion

		public class Memento : IMemento
		{
			public Vector3 position;
			public Quaternion rotation;

			/// <summary>
			/// The parameterless constructor lets callers fill in position and rotation by hand.
			/// </summary>
			public Memento() { }

			public Memento(ManualPushParticleEffect originator)
			{
				position = originator.transform.position;
				rotation = originator.transform.rotation;
			}

			public void Restore(IOriginator originator)
			{
				// The cast throws InvalidCastException if another IOriginator type is passed.
				ManualPushParticleEffect myOriginator = (ManualPushParticleEffect)originator;
				myOriginator.transform.position = position;
				myOriginator.transform.rotation = rotation;
			} 
		}
	}
}
