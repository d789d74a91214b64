/*
 * Tweens local scale between the cached start scale and _scale, which is an absolute target rather
 * than an offset. To goes from the start scale to _scale, and the other direction goes from _scale
 * back to the start scale. Reset puts the scale where the chosen direction begins.
 */
using DG.Tweening;
using UnityEngine;

[CreateAssetMenu(fileName = "TweenScale", menuName = "Scriptable Objects/Building Animations/Tween Scale")]
public class TweenScaleScriptableAnimation : TweenScriptableAnimation
{
    [SerializeField]
    Vector3 _scale;

    [SerializeField]
    MovementType _movementType;

    protected override Tween CreateTween( CachedGameObject cgo )
    {
        if( _movementType == MovementType.To )
        {
            return cgo.gameObject.transform.DOScale( _scale, _duration );
        }
        else
        {
            return cgo.gameObject.transform.DOScale( cgo.startScale, _duration );
        }
    }

    public override void Reset( CachedGameObject cgo )
    {
        if( _movementType == MovementType.To )
        {
            cgo.gameObject.transform.localScale = cgo.startScale;
        }
        else
        {
            cgo.gameObject.transform.localScale = _scale;
        }
    }
}
