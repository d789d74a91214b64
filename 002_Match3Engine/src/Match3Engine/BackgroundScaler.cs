/*
 * In each LateUpdate the object is scaled uniformly by max(minSize, orthographicSize) ×
 * multiplier. With the defaults, a size of 3 gives 1 and a size of 10 gives 2.
 */
using UnityEngine;

namespace Match3Engine
{
	public class BackgroundScaler : MonoBehaviour
	{
		public Camera targetCamera;
		public float minSize = 5.0f;
		public float multiplier = 0.2f;

		void LateUpdate()
		{
			transform.localScale = Vector3.one * Mathf.Max(minSize, targetCamera.orthographicSize) * multiplier;
		}
	}
}
