using UnityEngine;

namespace Soomla.Traceback.Singletons {
	/// <summary>
	/// Base to Soomla  monobehaviours. Gives object a cached transform. see CachedTransform field.
	/// </summary>
	public abstract class BaseBehaviour : MonoBehaviour {
		private Transform cashedTransform;
		
		public Transform CachedTransform {
			get{
				// The transform is cached on first access and reused on later calls.
				return cashedTransform ?? (cashedTransform = transform);
			}
		}

		/// <summary>
		/// Empty virtual lifecycle hooks, so subclasses can override them and still call base.
		/// </summary>
		protected virtual void Awake() {
			
		}

		protected virtual void Start() {
			
		}

		protected virtual void OnDestroy() {
		}
	}
}
