/*
 * Grows or shrinks a child from startScale toward endScale in per-frame steps within its timed
 * window.
 */
using UnityEngine;

namespace BuildingChildItems
{
	[System.Serializable]
	public class ChildScaleItem : ChildItem
	{
		public Vector3 startScale, endScale;
		public float maxScaleDelta = 0.15f;

		public ChildScaleItem(Transform child) : base(child) { }

		public void Scale(float time, float deltaTime, bool activateChild = true)
		{
			float startTime = delayDuration;
			float endTime = duration + delayDuration + deltaTime;

			if (startTime <= time && time <= endTime)
			{
				SetActive(activateChild);
				// The step is the total scale change times deltaTime/duration.
				Vector3 offset = (endScale - startScale) * deltaTime / duration;

				// Within maxScaleDelta of the target, the step becomes the exact remainder, so the
				// scale lands on endScale.
				if (Vector3.Distance(child.localScale + offset, endScale) <= maxScaleDelta)
				{
					offset = endScale - child.localScale;
				}

				child.localScale += offset;
			}
		}

		public void SetStartScale()
		{
			child.localScale = startScale;
		}

		public void SetEndScale()
		{
			child.localScale = endScale;
		}
	}
}
