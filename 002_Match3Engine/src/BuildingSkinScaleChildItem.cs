/*
 * Tweens a shared scale toward endScale after a delay, resizing every direct child on each change.
 * On completion it sets the object active to the requested state.
 */
using UnityEngine;
using DG.Tweening;

public class BuildingSkinScaleChildItem : BuildingSkinChildItem
{
	[Tooltip("Set the end scale value")]
	public float endScale;

	[Tooltip("Set the duration of animation")]
	public float duration;
	[Tooltip("Set the delay duration of animation")]
	public float delayDuration;

	public Ease ease = Ease.Linear;
	private float scale = 1;
	public float Scale
	{
		get { return scale; }
		set { if (scale != value) { scale = value; OnScaleChange(); } }
	}
	private bool _value;

	private void Start()
	{
		childs = new GameObject[transform.childCount];
		for (int i = 0, count = childs.Length; i < count; i++)
		{
			childs[i] = transform.GetChild(i).gameObject;
		}
	}

	public override void SetSkin(bool value)
	{
		_value = value;
		var tween = DOTween.To(() => Scale, x => Scale = x, endScale, duration).SetDelay(delayDuration);
		tween.OnComplete(OnComplete);
		tween.Play();
	}

	private void OnScaleChange()
	{
		for (int i = 0, count = childs.Length; i < count; i++)
		{
			// Child i gets scale*(1+i/count) on x and y and keeps its z. Example: with 4 children
			// and scale 1, they get 1, 1.25, 1.5 and 1.75.
			childs[i].transform.localScale = new Vector3(scale * (1 + i / (float)count), scale * (1 + i / (float)count), childs[i].transform.localScale.z);
		}
	}

	/// <summary> Use for hide animation </summary>
	public override void OnComplete()
	{
		gameObject.SetActive(_value);
	}
}
