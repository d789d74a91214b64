/*
 * Fades every SpriteRenderer under this object by tweening a shared Color whose setter repaints
 * them all. When the tween completes, it sets the object active to the requested state. With
 * dependentWithState, showing fades alpha from 0 to 1 and hiding from 1 to 0. Otherwise it fades
 * from the current color to the alpha chosen by alpha.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class BuildingSkinHideChildItem : BuildingSkinChildItem
{
    [NonSerialized]
    private SpriteRenderer[] renderers;
    /// <summary>
    /// Cached on first access, so renderers added later are not picked up.
    /// </summary>
    public SpriteRenderer[] Renderers
    {
        get
        {
            if (renderers == null)
            {
                renderers = transform.GetComponentsInChildren<SpriteRenderer>();
            }
            return renderers;
        }
    }

    public enum Visible
    {
        notVisible,
        visible
    }

    [Tooltip("If state true - visible, else nonVisible")]
    public bool dependentWithState;

	[Tooltip("Set whether show or hide childs")]
	public Visible alpha;

	[Tooltip("Set the duration of animation")]
	public float duration = 1f;
	[Tooltip("Set the delay duration of animation")]
	public float delayDuration = 1f;

	public Ease ease = Ease.Linear;
	[SerializeField]
	private Color color = Color.white;
	public Color Color
	{
		get
		{
			return color;
		}
		set
		{
			if (value != color)
			{
				color = value;
				OnColorChange();
			}
		}
	}

	private bool _value;

	/// <summary>
	/// Rebuilds childs from the direct children, replacing any list set in the inspector.
	/// </summary>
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
		// Activated first so the fade stays visible even when hiding.
		gameObject.SetActive(true);
		int endAlpha = (int)alpha;
		if (dependentWithState)
		{
			endAlpha = !value ? 0 : 1;
			Color = !value ? Color.white : new Color(1, 1, 1, 0);
		}
		OnColorChange();
		var tween = DOTween.ToAlpha(() => Color, x => Color = x, endAlpha, duration).SetEase(ease).SetDelay(delayDuration);
		tween.OnComplete(OnComplete);
		tween.Play();
	}

	private void OnColorChange()
	{
		for (int i = 0, count = Renderers.Length; i < count; i++)
		{
			Renderers[i].color = Color;
		}
	}

	/// <summary> Use for hide animation </summary>
	public override void OnComplete()
	{
		gameObject.SetActive(_value);
	}
}
