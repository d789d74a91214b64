/*
 * Moves a child from startPosition toward endPosition in per-frame steps during its timed window.
 * It snaps to the end when close, and again once the window has passed.
 */
using UnityEngine;
namespace BuildingChildItems
{
	[System.Serializable]
	public class ChildMoveItem : ChildItem
	{
		[HideInInspector]
		public Vector3 startPosition; public Vector3 endPosition;
		[HideInInspector]
		public MovementType movementType;
		public float maxDistanceDelta = 0.015f;

		public ChildMoveItem(Transform child) : base(child) { }

		public void Move(float time, float deltaTime, bool activateChild = true)
		{
			float startTime = delayDuration;
			float endTime = duration + delayDuration + deltaTime;

			if (startTime <= time && time <= endTime)
			{
				SetActive(activateChild);
				// The step is the full path scaled by deltaTime/duration. Example: a 1-unit path,
				// duration 0.2 and deltaTime 0.02 give 0.1 per call.
				Vector3 offset = (endPosition - startPosition) * deltaTime / duration;

				// When the next step would land within maxDistanceDelta of the target, the child
				// snaps to endPosition and no step is applied.
				if (Vector3.Distance(child.localPosition + offset, endPosition) <= maxDistanceDelta)
				{
					offset = endPosition - child.localPosition;
					offset = Vector3.zero;
					SetEndPosition();
				}

				child.Translate(offset);
			}

			if (time > endTime)
			{
				SetEndPosition();
			}
		}

		public void SetStartPosition()
		{
			child.localPosition = startPosition;
		}

		public void SetEndPosition()
		{
			child.localPosition = endPosition;
		}
	}
}
