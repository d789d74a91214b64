using Match3Engine.Memento;
using UnityEngine;

namespace Match3Engine.Core.ObjectPool
{
    /// <summary>
    /// Interface which provides functionality for pool objects
    /// </summary>
    public interface IPoolObject : IOriginator
	{
        /// <summary>
        /// Call's on pool enter object.
        /// </summary>
		void OnPoolEnter();

        /// <summary>
        /// Call's on pool exit object.
        /// </summary>
		void OnPoolExit();

        /// <summary>
        /// Destroys the object.
        /// </summary>
        void Destroy();
	}
}
