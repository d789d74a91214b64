/*
 * Tweens the cached SpriteRenderer's color. To runs from the cached start color to _color, and the
 * other direction runs from _color back to the start color.
 */
using DG.Tweening;
using UnityEngine;

[CreateAssetMenu( fileName = "TweenColor", menuName = "Scriptable Objects/Building Animations/Tween Color" )]
public class TweenColorScriptableAnimation: TweenScriptableAnimation
{
    [SerializeField]
    Color _color;

    [SerializeField] 
    MovementType _movementType;

    protected override Tween CreateTween( CachedGameObject cgo )
    {
        if( _movementType == MovementType.To )
            return cgo.spriteRenderer.DOColor( _color, _duration );
        else
            return cgo.spriteRenderer.DOColor( cgo.startColor, _duration );
    }

    /// <summary>
    /// Sets the color where the chosen direction begins, and a missing SpriteRenderer is logged
    /// with the object as context.
    /// </summary>
    public override void Reset( CachedGameObject cgo )
    {
        if (cgo.spriteRenderer==null)
        {
            Debug.LogError("Not Find StirteRenderer on:"+ cgo.gameObject.name, cgo.gameObject);
        }
        if (_movementType == MovementType.To)
            cgo.spriteRenderer.color = cgo.startColor;
        else 
            cgo.spriteRenderer.color = _color;
    }
}
