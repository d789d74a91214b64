/*
 * Fades a child's sprite from startColor to endColor over the item's delay and duration window,
 * driven by an external time value.
 */
using UnityEngine;

namespace BuildingChildItems
{
	/// <summary> Contains color information. Use with ChangeColor </summary>
	[System.Serializable]
	public class ChildHideItem : ChildItem
	{
		public SpriteRenderer renderer; public Color startColor, endColor;

		public ChildHideItem(Transform child) : base(child) { }

		public void ChangeColor(float time, float deltaTime, bool activateChild = true)
		{
			float startTime = delayDuration;
			// deltaTime is added to the window's end. Example: delay 0.5, duration 0.2 and
			// deltaTime 0.02 give a blend from 0.5 to 0.72.
			float endTime = duration + delayDuration + deltaTime;

			// There is no upper bound; after the window, InverseLerp clamps to 1, so the sprite
			// stays at endColor.
			if (startTime <= time)
			{
				SetActive(activateChild);
				renderer.color = Color.Lerp(startColor, endColor, Mathf.InverseLerp(startTime, endTime, time));
			}
		}

		public void SetStartColor()
		{
			renderer.color = startColor;
		}

		public void SetEndColor()
		{
			renderer.color = endColor;
		}
	}
}
