/*
 * Declares FlyTo, which subclasses implement for a target position and scale.
 */
using UnityEngine;

namespace Match3Engine
{
	public abstract class FlyAnimation : MonoBehaviour
	{
		public abstract float FlyTo(Vector3 pos, Vector3 scale, float timeScale = 1f);
	}
}
