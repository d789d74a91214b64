/*
 * Wraps one DOTween tween as an IBuildingAnimation whose Play starts it.
 */
using DG.Tweening;
using UnityEngine;

public class BuildingTweener : IBuildingAnimation
{
    Tween _tween;

    public BuildingTweener(Tween tween)
    {
        _tween = tween;
    }

    public void Play()
    {
        _tween.Play();
    }
}
