/*
 * Shows a skin instantly by setting full alpha on each listed object's SpriteRenderer, and hides
 * it by fading them to transparent white. Deactivation waits for OnComplete, which is hooked to
 * the first renderer's tween only.
 */
using UnityEngine;
using DG.Tweening;

public class BuildingSkinFadeComponent : BuildingSkinComponent
{
	public GameObject[] renderers;

	public float duration = 0.5f;
	public Ease ease = Ease.Linear;
	

	private bool _value;

	public override void ForceSetSkin(bool value)
	{
		_value = value;
		base.ForceSetSkin(value);
	}

	public override void SetSkin(bool value)
	{
		_value = value;
		if (value)
		{
			for (int i = 0; i < renderers.Length; i++)
			{
				SpriteRenderer shown = renderers[i].GetComponent<SpriteRenderer>();
				// Kills any running fade on this renderer so it cannot undo the alpha set here.
				shown.DOKill();
				var color = shown.color;
				color.a = 1f;
				shown.color = color;
			}
			OnComplete(); return;
		}
		var endColor = new Color(1, 1, 1, 0);
		for (int i = 0; i < renderers.Length; i++)
		{
			SpriteRenderer render = renderers[i].GetComponent<SpriteRenderer>();
			var tween = DOTween.To(() => render.color, x => render.color = x, endColor, duration).SetEase(ease).SetTarget(render);
			// Only one completion callback is attached, so OnComplete runs once per hide.
			if (i == 0)
			{
				tween.OnComplete(OnComplete);
			}
			tween.Play();
		}
	}

	/// <summary> Use for hide animation </summary>
	public override void OnComplete()
	{
		gameObject.SetActive(_value);
	}

	[ContextMenu("FindAllSpriteRenderers")]
	protected void FindAllSpriteRenderers()
	{
		
	}
}
