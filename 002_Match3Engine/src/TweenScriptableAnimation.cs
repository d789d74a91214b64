/*
 * Base for single-tween building animations. Subclasses supply the tween target and direction, and
 * this class adds the shared delay and ease curve.
 */
using DG.Tweening;
using UnityEngine;

public abstract class TweenScriptableAnimation : ScriptableAnimation
{
    [SerializeField]
    private float _delay;

    [SerializeField]
    protected float _duration;

    [SerializeField]
    private Ease _ease;

    [SerializeField]
    private AnimationCurve _easeCurve = new AnimationCurve( new Keyframe( 0.0f, 0.0f ), new Keyframe( 1f, 1f ) );

    protected abstract DG.Tweening.Tween CreateTween( CachedGameObject cgo );

    /// <summary>
    /// The tween is paused on creation, so nothing moves until the returned animation's Play.
    /// CalculateDuration is delay plus duration, for example 0.2 + 0.5 = 0.7.
    /// </summary>
    public override IBuildingAnimation CreateAnimation( CachedGameObject cgo )
    {
        var tween = CreateTween( cgo );

        tween.SetDelay( _delay );
        tween.SetEase( _easeCurve );
        tween.Pause();

        return new BuildingTweener( tween );
    }

    public override float CalculateDuration()
    {
        return _delay + _duration;
    }
}
