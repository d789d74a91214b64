/*
 * Click animation that wobbles animRoot about z after animDelay: to minRotate, then to minus twice
 * that, then to twice that, then back to 0.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Rotation building animation
/// </summary>
public class RotateBuildingTweenAnimation : BuildingAnimation
{
	public Transform animRoot;
	public float animDelay = 0.15f;
	public float minRotate = 1.5f;
	public float animDuration = 0.15f;

	private float _endAnimTime;

	public void Start()
	{
	}

	public override void AnimateClick()
	{
		if (_endAnimTime < Time.time)
		{
			// Clicks are ignored for two step durations after an animation starts, which is 0.3 s
			// with the defaults.
			_endAnimTime = Time.time + 2 * animDuration;
			DOTween.Sequence().
				AppendInterval(animDelay).
				Append(animRoot.DOLocalRotate(new Vector3(animRoot.localRotation.x, animRoot.localRotation.y, minRotate), animDuration)).
				Append(animRoot.DOLocalRotate(new Vector3(animRoot.localRotation.x, animRoot.localRotation.y, -(minRotate * 2)), animDuration)).
				Append(animRoot.DOLocalRotate(new Vector3(animRoot.localRotation.x, animRoot.localRotation.y, minRotate * 2), animDuration)).
				Append(animRoot.DOLocalRotate(new Vector3(animRoot.localRotation.x, animRoot.localRotation.y, 0), animDuration));
		}
	}
}
