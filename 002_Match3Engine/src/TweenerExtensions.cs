/*
 * Applies the custom AnimationCurve only when ease is Ease.INTERNAL_Custom, and otherwise uses the
 * named ease and ignores the curve.
 */
using DG.Tweening;
using UnityEngine;

public static class TweenerExtensions
{
    public static T SetEase<T>( this T t, Ease ease, AnimationCurve animCurve ) where T : Tween
    {
        if( ease == Ease.INTERNAL_Custom )
        {
            return t.SetEase( animCurve );
        }
        else
        {
            return t.SetEase( ease );
        }
    }
}
