/*
 * Converts the stored curve between absolute units and a normalized form where times and values
 * span 0..1. The relative conversion records the lowest and highest key values, and the absolute
 * conversion spreads values back over that stored range, so the two directions must be paired.
 */
using System;
using System.Linq;
using UnityEngine;

[Serializable]
public class BuildingAnimationCurve
{
    public AnimationCurve curve = new AnimationCurve(new Keyframe(0.0f, 0.0f), new Keyframe(1f, 1f));

    [SerializeField]
    private float _minValue;

    [SerializeField]
    private float _maxValue;

    /// <summary>
    /// Example: keys (0, 2) and (0.5, 6) with duration 0.5 become (0, 0) and (1, 1) when toAbsoulte
    /// is false, and converting with true restores (0, 2) and (0.5, 6).
    /// </summary>
    public void ToCoordinates(float duration, bool toAbsoulte)
    {
        if (!toAbsoulte)
        {
            _minValue = curve.keys.Min( x => x.value );
            _maxValue = curve.keys.Max( x => x.value );
        }

        float timeMultiplier = toAbsoulte ? duration : (1f / duration);
        Func<float, float> evFunc;

        if( toAbsoulte )
        {
            evFunc = (x => Mathf.Lerp(_minValue, _maxValue, x));
        }
        else
            evFunc = (x => Mathf.InverseLerp(_minValue, _maxValue, x));

        curve = new AnimationCurve( UpdateCurve( curve, timeMultiplier, evFunc ) );
    }

    /// <summary>
    /// Returns a normalized copy using the range stored by the last relative conversion, and leaves
    /// curve unchanged.
    /// </summary>
    public AnimationCurve GetAnimationCurveInRelative(float duration)
    {
        float timeMultiplier = 1f / duration;
        Func<float, float> evFunc;

        evFunc = (x => Mathf.InverseLerp(_minValue, _maxValue, x));

        var animationCurve = new AnimationCurve( UpdateCurve( curve, timeMultiplier, evFunc ) );
        return animationCurve;
    }

    private Keyframe[] UpdateCurve( AnimationCurve curve, float timeMultiplier, Func<float, float> evFunction )
    {
        var last = curve.keys[ curve.length - 1 ].value;

        Keyframe[] keyframes = curve.keys;
        var newKeyframes = new Keyframe[ keyframes.Length ];


        for( int i = 0; i < keyframes.Length; i++ )
        {
            var val = evFunction.Invoke( keyframes[ i ].value );
            var time = keyframes[ i ].time * timeMultiplier;
            // Tangents are copied as they are, without rescaling for the new time and value units.
            newKeyframes[ i ] = new Keyframe( time, val, keyframes[ i ].inTangent, keyframes[ i ].outTangent );
        }
        return newKeyframes;
    }
}
