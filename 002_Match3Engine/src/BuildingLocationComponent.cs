/*
 * Skin component that tints a set of sprite renderers, pushing each color change to every non-null
 * renderer through the currentColor setter. SetSkin snaps the color to toColor or fromColor and
 * then tweens it toward toColor after delayDuration. ForceSetSkin applies fromColor when shown and
 * toColor when hidden, with no tween.
 */
using DG.Tweening;
using UnityEngine;

public class BuildingLocationComponent : BuildingSkinComponent
{
    [SerializeField]
    private SpriteRenderer[] renderers;
    public SpriteRenderer[] Renderers { get { return renderers; } }
    [Tooltip("Set the duration of animation")]
    public float duration = 1f;
    [Tooltip("Set the delay duration of animation")]
    public float delayDuration = 1f;
    public Ease ease = Ease.Linear;
    private Color _currentColor;
    public Color fromColor = new Color(0.4f, 0.4f, 0.4f, 1);
    public Color toColor = new Color(1, 1, 1, 1);
    /// <summary>
    /// The setter repaints all renderers, so the tween recolors them on every update.
    /// </summary>
    protected Color currentColor
    {
        get
        {
            return _currentColor;
        }
        set
        {
            _currentColor = value;
            OnColorChange();
        }
    }

    public override void SetSkin(bool value)
    {
        base.SetSkin(value);
        if (value)
        {
            currentColor = toColor;
        }
        else
        {
            currentColor = fromColor;
        }
        OnColorChange();
        var tween = DOTween.To(() => currentColor, x => currentColor = x, toColor, duration).SetEase(ease).SetDelay(delayDuration);
        tween.Play();
        // This runs after the base call, so the final active state is value itself, overriding any
        // revert flip applied by the base.
        gameObject.SetActive(value);
    }

    public override void ForceSetSkin(bool value)
    {
        base.ForceSetSkin(value);
        if (value)
        {
            currentColor = fromColor;
        }
        else
        {
            currentColor = toColor;
        }
        OnColorChange();
        gameObject.SetActive(value);
    }

    private void OnColorChange()
    {
        for (int i = 0, count = Renderers.Length; i < count; i++)
        {
            if (Renderers[i] != null)
            {
                Renderers[i].color = currentColor;
            }
        }
    }
}
