/*
 * Slides a RectTransform between fromPosition (shown) and toPosition (hidden) with DOTween, firing
 * OnShowCompete or OnHideCompete when a tween completes. Only the newest tween is kept for
 * IsAnimationPlaying. Disabling or destroying the component kills all tweens on the element.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class UITweenMoveAnimation : UIElementBaseAnimation
{
    public float duration;
    public Vector2 fromPosition = new Vector2();
    /// <summary>
    /// Set as soon as a show or hide is requested, before any tween ends, so Toggle reverses a
    /// half-finished move.
    /// </summary>
    public bool isElementShown = true;
    public Vector2 toPosition = new Vector2();
    public bool useSnapping;
    public Action OnHideCompete;
    public Action OnShowCompete;

    private Tween _lastTween;

    private void Awake()
    {
    }

    public override void HideElement(UIAnimationMode mode = UIAnimationMode.Default)
    {
        // Default tweens from the current position. Force first jumps to the opposite end so the
        // full distance is animated. Immediate places the element with no tween and no callback.
        switch (mode)
        {
            case UIAnimationMode.Default:
                _lastTween = TargetElement.DOAnchorPos(toPosition, duration, useSnapping)
                    .OnComplete(() => { EventHelper.SafeCall(OnHideCompete); });

                break;
            case UIAnimationMode.Force:
                TargetElement.anchoredPosition = fromPosition;
                _lastTween = TargetElement.DOAnchorPos(toPosition, duration, useSnapping)
                    .OnComplete(() => { EventHelper.SafeCall(OnHideCompete); });

                break;
            case UIAnimationMode.Immediate:
                TargetElement.anchoredPosition = toPosition;
                break;
        }

        isElementShown = false;
    }

    public override void ShowElement(UIAnimationMode mode = UIAnimationMode.Default)
    {
        switch (mode)
        {
            case UIAnimationMode.Default:
                _lastTween = TargetElement.DOAnchorPos(fromPosition, duration, useSnapping)
                    .OnComplete(() => { EventHelper.SafeCall(OnShowCompete); });

                break;
            case UIAnimationMode.Force:
                TargetElement.anchoredPosition = toPosition;
                _lastTween = TargetElement.DOAnchorPos(fromPosition, duration, useSnapping)
                    .OnComplete(() => { EventHelper.SafeCall(OnShowCompete); });

                break;
            case UIAnimationMode.Immediate:
                TargetElement.anchoredPosition = fromPosition;
                break;
        }

        isElementShown = true;
    }

    /// <summary>
    /// Parameterless wrappers that use Default mode.
    /// </summary>
    public void PublicShowElement()
    {
        ShowElement();
    }

    public void PublicHideElement()
    {
        HideElement();
    }

    public void Toggle()
    {
        if (isElementShown)
        {
            HideElement();
        }
        else
        {
            ShowElement();
        }
    }

    public override bool IsAnimationPlaying()
    {
        if (_lastTween == null)
        {
            return false;
        }

        // A killed or completed tween is inactive and reads as not playing. A paused but active
        // tween also returns false from IsPlaying.
        if (!_lastTween.IsActive())
        {
            return false;
        }

        return _lastTween.IsPlaying();
    }

    public Tween GetLastTween()
    {
        return _lastTween;
    }

    private void OnDestroy()
    {
        _lastTween.Kill();
        TargetElement.DOKill();
    }

    private void OnDisable()
    {
        // Killing does not complete the tweens, so the completion callbacks do not fire for an
        // interrupted move.
        _lastTween?.Kill();
        TargetElement.DOKill();
    }
}
