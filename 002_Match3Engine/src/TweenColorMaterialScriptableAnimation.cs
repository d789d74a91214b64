/*
 * Tweens a shader color property on the object's Renderer material between the cached start color
 * and _color. To runs from the start color to _color, and the other direction runs from _color
 * back to the start color. Reset sets the color where the chosen direction begins so the tween can
 * replay.
 */
using DG.Tweening;
using UnityEngine;

[CreateAssetMenu(fileName = "TweenColor", menuName = "Scriptable Objects/Building Animations/Tween Color Material")]
public class TweenColorMaterialScriptableAnimation : TweenScriptableAnimation
{
    [SerializeField]
    Color _color;

    [SerializeField]
    MovementType _movementType;

    [SerializeField]
    string _materialColorName = "_Color";

    /// <summary>
    /// Renderer.material gives this renderer its own material instance, so other objects that share
    /// the material are unaffected.
    /// </summary>
    protected override DG.Tweening.Tween CreateTween( CachedGameObject cgo )
    {
        if( _movementType == MovementType.To )
            return cgo.gameObject.GetComponent<Renderer>().material.DOColor( _color, _materialColorName, _duration );
        else
            return cgo.gameObject.GetComponent<Renderer>().material.DOColor( cgo.startColor, _materialColorName, _duration );
    }

    public override void Reset( CachedGameObject cgo )
    {
        if (cgo.gameObject.GetComponent<Renderer>() == null)
        {
            Debug.LogError("Not Find Renderer on:"+ cgo.gameObject.name, cgo.gameObject);
        }
        if ( _movementType == MovementType.To )
            cgo.gameObject.GetComponent<Renderer>().material.SetColor( _materialColorName, cgo.startColor );
        else
            cgo.gameObject.GetComponent<Renderer>().material.SetColor( _materialColorName, _color );
    }
}
