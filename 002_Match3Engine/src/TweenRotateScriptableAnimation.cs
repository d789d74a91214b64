/*
 * Rotates the object's local Euler angles by _offset relative to its cached start rotation. To
 * turns from the start to start plus offset, and the other direction turns from start plus offset
 * back to the start. Reset sets the angles where the chosen direction begins so the tween can
 * replay.
 */
using DG.Tweening;
using UnityEngine;

[CreateAssetMenu(fileName = "TweenRotate", menuName = "Scriptable Objects/Building Animations/Tween Rotate")]
public class TweenRotateScriptableAnimation : TweenScriptableAnimation
{
    [SerializeField]
    Vector3 _offset;

    [SerializeField]
    MovementType _movementType;

    protected override DG.Tweening.Tween CreateTween( CachedGameObject cgo )
    {
        if( _movementType == MovementType.To )
        {
            return cgo.gameObject.transform.DOLocalRotate( cgo.startRotation + _offset, _duration );
        }
        else
        {
            return cgo.gameObject.transform.DOLocalRotate( cgo.startRotation, _duration );
        }
    }

    public override void Reset( CachedGameObject cgo )
    {
        if( _movementType == MovementType.To )
        {
            cgo.gameObject.transform.localEulerAngles = cgo.startRotation;
        }
        else
        {
            cgo.gameObject.transform.localEulerAngles = cgo.startRotation + _offset;
        }
    }
}
