/*
 * Moves the object in local space by _offset relative to its start position, with a separate ease
 * curve for each axis. CreateAnimation builds three paused tweens, one per axis, with duration and
 * delay scaled by _durationMultiplier, and bundles them into a BuildingMultiTweener. GetAction
 * computes the same motion directly from a progress value t.
 */
using DG.Tweening;
using UnityEngine;

[CreateAssetMenu(fileName = "TweenMoveTriple", menuName = "Scriptable Objects/Building Animations/Tween Move Triple")]
public class TweenMoveTripleScriptableAnimation : TweenTripleScriptableAnimation
{
    [SerializeField]
    Vector3 _offset;

    [SerializeField]
    private float _durationMultiplier;

    [SerializeField] 
    MovementType _movementType;

    public override IBuildingAnimation CreateAnimation( CachedGameObject cgo )
    {
        var newPosition = _movementType == MovementType.To ? cgo.startPosition+_offset : cgo.startPosition;

        var tweens = new Tween[ 3 ];

        // Each axis uses its own curve only when _ease is Ease.INTERNAL_Custom. With duration 0.5
        // and multiplier 2, each axis runs 1 second, and a multiplier of 0 gives zero-length
        // tweens with no delay.
        tweens[ 0 ] = cgo.gameObject.transform.DOLocalMoveX( newPosition.x, _duration * _durationMultiplier );
        tweens[0].SetDelay( _delay * _durationMultiplier );
        tweens[0].SetEase( _ease,_easeCurveX.curve );
        tweens[0].Pause();

        tweens[ 1 ] = cgo.gameObject.transform.DOLocalMoveY( newPosition.y, _duration * _durationMultiplier );
        tweens[1].SetDelay( _delay * _durationMultiplier );
        tweens[1].SetEase( _ease, _easeCurveY.curve );
        tweens[1].Pause();

        tweens[ 2 ] = cgo.gameObject.transform.DOLocalMoveZ( newPosition.z, _duration * _durationMultiplier );
        tweens[2].SetDelay( _delay * _durationMultiplier );
        tweens[2].SetEase( _ease, _easeCurveZ.curve );
        tweens[2].Pause();

        return new BuildingMultiTweener( tweens );
    }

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

    /// <summary>
    /// target must be a CachedGameObject. Each axis lerps between the start position and the offset
    /// position by its own curve value, and Mathf.Lerp clamps that value to 0..1, so curve
    /// overshoot is flattened. Example: with To, start x 1, offset x 4 and a curve value of 0.5, x
    /// becomes 3.
    /// </summary>
    protected override void GetAction( ISpecialTweenTarget target, float t )
    {
        Vector3 curveEval = Evaluate(t);

        var cgo = ( target as CachedGameObject );

        if( _movementType == MovementType.To )
        {
            float newX = Mathf.Lerp( cgo.startPosition.x, cgo.startPosition.x + _offset.x, curveEval.x );
            float newY = Mathf.Lerp( cgo.startPosition.y, cgo.startPosition.y + _offset.y, curveEval.y );
            float newZ = Mathf.Lerp( cgo.startPosition.z, cgo.startPosition.z + _offset.z, curveEval.z );
            cgo.gameObject.transform.localPosition = new Vector3( newX, newY, newZ );
        }
        else
        {
            float newX = Mathf.Lerp( cgo.startPosition.x + _offset.x, cgo.startPosition.x, curveEval.x );
            float newY = Mathf.Lerp( cgo.startPosition.y + _offset.y, cgo.startPosition.y, curveEval.y );
            float newZ = Mathf.Lerp( cgo.startPosition.z + _offset.z, cgo.startPosition.z, curveEval.z );
            cgo.gameObject.transform.localPosition = new Vector3( newX, newY, newZ );
        }
    }
}
