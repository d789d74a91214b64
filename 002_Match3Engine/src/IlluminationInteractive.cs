/*
 * Plays a highlight on this object's sprite with DOTween: either a looping colour pulse, or a
 * one-shot bomb fade that deactivates the object when it finishes. Each call kills the previous
 * sequence first. Disabling or destroying the object kills both that sequence and any tweens on
 * the renderer.
 */
using DG.Tweening;
using Match3Engine;
using UnityEngine;

public class IlluminationInteractive : MonoBehaviour
{
	[SerializeField]
	private SpriteRenderer mySr;

	[SerializeField]
	private Sprite[] illuminations;

	[SerializeField]
	private Color startColor;

	[SerializeField]
	private Color targetColor;

	private Sequence _colorSequence;

	public float fadeTime;

	public float explosionWaitTime;

	public void FadeEffect(bool bomb = false)
	{
		base.gameObject.SetActive(value: true);
		_colorSequence.Kill();
		if (!bomb)
		{
			mySr.color = startColor;
			mySr.sprite = illuminations[0];
			mySr.sortingOrder = 50;
			_colorSequence = DOTween.Sequence();
			_colorSequence.Append(mySr.DOColor(targetColor, fadeTime));
			_colorSequence.Append(mySr.DOColor(startColor, fadeTime));
			// SetLoops(-1) repeats the start-target-start pulse until the sequence is killed.
			_colorSequence.Play().SetLoops(-1);
		}
		else
		{
			mySr.color = Color.white;
			mySr.sprite = illuminations[1];
			mySr.sortingOrder = 18;
			_colorSequence = DOTween.Sequence();
			_colorSequence.Append(mySr.DOFade(0f, explosionWaitTime));
			_colorSequence.Play().OnComplete(delegate
			{
				base.gameObject.SetActive(value: false);
			});
		}
	}

	private void OnDisable()
	{
		_colorSequence.Kill();
		mySr.DOKill();
	}

	private void OnDestroy()
	{
		_colorSequence.Kill();
		mySr.DOKill();
	}
}
