/*
 * Builds a BuildingPSEmitterOff that stops emission after _delay. CalculateDuration gives _delay
 * plus the particle lifetime estimated by the most recently created instance, and Reset does
 * nothing.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PSEmitter", menuName = "Scriptable Objects/Building Animations/Particle System Emitter Off")]
public class ScriptablePSAnimationOff : ScriptableAnimation
{
    [SerializeField]
    private float _delay;

    float _duration;

    public override IBuildingAnimation CreateAnimation(CachedGameObject cgo)
    {
        _duration=0f;
        var animation=new BuildingPSEmitterOff( cgo.particleSystem, _delay );
        _duration = animation.Duration;
        return animation;
    }

    public override void Reset(CachedGameObject cgo)
    {
    }

    public override float CalculateDuration()
    {
        return _delay + _duration;
    }
}
