/*
 * Moves the object in local space by _offset relative to its cached start position. To moves from
 * the start to start plus offset, and the other direction moves from start plus offset back to the
 * start. For start (2, 0, 0) and offset (0, 1, 0), To ends at (2, 1, 0).
 */
using DG.Tweening;
using UnityEngine;

[CreateAssetMenu(fileName = "TweenMove", menuName = "Scriptable Objects/Building Animations/Tween Move")]
public class TweenMoveScriptableAnimation : TweenScriptableAnimation
{
    [SerializeField]
    Vector3 _offset;

    [SerializeField]
    MovementType _movementType;

    protected override Tween CreateTween( CachedGameObject cgo )
    {
        if( _movementType == MovementType.To )
        {
            return cgo.gameObject.transform.DOLocalMove( cgo.startPosition + _offset,_duration );
        }
        else
        {
            return cgo.gameObject.transform.DOLocalMove( cgo.startPosition, _duration );
        }
    }

    /// <summary>
    /// Jumps to where the chosen direction begins so the tween replays from there.
    /// </summary>
    public override void Reset( CachedGameObject cgo )
    {
        if( _movementType == MovementType.To )
        {
            cgo.gameObject.transform.localPosition = cgo.startPosition;
        }
        else
        {
            cgo.gameObject.transform.localPosition = cgo.startPosition + _offset;
        }
    }
}
