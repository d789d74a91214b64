/*
 * Pool factory that instantiates a prototype under a fixed parent and returns its pool component.
 */
using Match3Engine.Core.ObjectPool;
using UnityEngine;

namespace Match3Engine.ObjectPool
{
	public class PrefabCreator : ICreator
	{
		private GameObject _prototype;

		private Transform _parent;

		public PrefabCreator(GameObject prototype, Transform poolParant)
		{
			_parent = poolParant;
			_prototype = prototype;
		}

		public IPoolObject Create()
		{
			GameObject gameObject = Object.Instantiate(_prototype, _parent);
			// Copying the prototype's name drops Unity's "(Clone)" suffix.
			gameObject.name = _prototype.name;
			// Returns null if the prototype has no IPoolObject component.
			return gameObject.GetComponent<IPoolObject>();
		}
	}
}
