/*
 * Base for timed child animations: it holds the child Transform, a start delay and a duration that
 * defaults to 0.2 seconds.
 */
using UnityEngine;
namespace BuildingChildItems
{
	[System.Serializable]
	public abstract class ChildItem
	{
		public Transform child; public float delayDuration;
		public float duration = .2f;

		public ChildItem() { }
		public ChildItem(Transform child) { this.child = child; }

		public void SetActive(bool state)
		{
			child.gameObject.SetActive(state);
		}
	}
}
