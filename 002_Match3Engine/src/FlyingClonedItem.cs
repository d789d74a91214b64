using DG.Tweening;
using Match3Engine;
using UnityEngine;

/// <summary>
/// A copy of a collected item that flies to its goal on the HUD; each MoveToPoint returns the
/// flight time.
/// </summary>
public class FlyingClonedItem : MonoBehaviour
{
	public int id = -1;

	public float MoveToPoint(int itemId, Vector3 target, Vector3 punch, float upScale, float endScale, float delay, float speed)
	{
		id = itemId;
		return MoveToPoint(transform, target, punch, delay, 0.3f, upScale, endScale, true, 10f * Mathf.Max(0.1f, speed));
	}

	public float MoveToPoint(Transform item, Vector3 target, Vector3 punch)
	{
		return AnimationAssistant.Fly(item, target, punch, 0f, 0.3f, 10f);
	}

	public float MoveToPoint(Transform item, Vector3 target, Vector3 punch, float delay, float punchDuration, float upScale,
		float endScale, bool scale, float speed)
	{
		float duration = AnimationAssistant.Fly(item, target, punch, delay, punchDuration, speed);
		if (scale && item)
		{
			item.localScale = Vector3.one * upScale;
			item.DOScale(endScale, duration);
		}
		return duration;
	}
}
