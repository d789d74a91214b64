/*
 * Base for animations driven by three per-axis ease curves, with a delay, duration and ease choice
 * shared by subclasses.
 */
using DG.Tweening;
using UnityEngine;

public abstract class TweenTripleScriptableAnimation : ScriptableAnimation
{
    [SerializeField]
    protected float _delay;

    [SerializeField]
    protected float _duration;

    [SerializeField]
    protected Ease _ease;

    [SerializeField]
    [BuildingAnimationCurve( label = "X Axis", color = CurveColor.Red )]
    protected BuildingAnimationCurve _easeCurveX;

    [SerializeField]
    [BuildingAnimationCurve( label = "Y Axis", color = CurveColor.Yellow )]
    protected BuildingAnimationCurve _easeCurveY;

    [SerializeField]
    [BuildingAnimationCurve( label = "Z Axis", color = CurveColor.Green )]
    protected BuildingAnimationCurve _easeCurveZ;

    [SerializeField]
    private int _approxPoints;

    [HideInInspector]
    [SerializeField]
    private float _step;

    [HideInInspector]
    [SerializeField]
    private Vector3[] _values;

    public override float CalculateDuration()
    {
        return _delay + _duration;
    }

    /// <summary>
    /// Uses the precomputed table only when _approxPoints is positive and _values holds
    /// _approxPoints + 1 samples, where entry i stands for t = i / _approxPoints. Otherwise it
    /// evaluates the three curves directly. With 10 points, t = 0.34 rounds to entry 3, and a t
    /// outside 0..1 is clamped to the first or last entry.
    /// </summary>
    protected Vector3 Evaluate( float t )
    {
        if( _approxPoints <= 0 || _approxPoints != _values.Length - 1 )
        {
            return new Vector3( _easeCurveX.curve.Evaluate( t ), _easeCurveY.curve.Evaluate( t ), _easeCurveZ.curve.Evaluate( t ) );
        }

        int index = Mathf.RoundToInt( t * _approxPoints );
        index = Mathf.Clamp( index, 0, _approxPoints );
        return _values[ index ];
    }

    protected abstract void GetAction( ISpecialTweenTarget target, float t );
}
