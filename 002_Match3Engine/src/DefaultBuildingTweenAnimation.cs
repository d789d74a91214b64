/*
 * Click animation that squashes animRoot's height to minScale of this object's y scale and then
 * back, each half lasting animDuration.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Default animation for buildings
/// </summary>
public class DefaultBuildingTweenAnimation : BuildingAnimation
{
	public Transform animRoot;
	public float animDuration = 0.15f;
	public float minScale = 0.94f;

	private Transform _transform;
	private float _endAnimTime;

	public void Start()
	{
		_transform = transform;
	}

	public override void AnimateClick()
	{
		// Ignores clicks until both halves have finished. Example: 0.15 s halves block new clicks
		// for 0.3 s.
		if (_endAnimTime < Time.time)
		{
			var y = _transform.localScale.y;
			_endAnimTime = Time.time + 2 * animDuration;
			DOTween.Sequence().
				Append(animRoot.DOScale(new Vector3(_transform.localScale.x, y * minScale, _transform.localScale.z), animDuration)).
				Append(animRoot.DOScale(new Vector3(_transform.localScale.x, y, _transform.localScale.z), animDuration));
		}
	}
}
