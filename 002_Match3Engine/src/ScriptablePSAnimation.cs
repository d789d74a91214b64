/*
 * Creates a BuildingPSEmitter for the cached object's particle system and passes it the configured
 * delay. _duration is overwritten by each CreateAnimation, so CalculateDuration reports the delay
 * plus the latest emitter's duration, or just the delay before any call.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PSEmitter", menuName = "Scriptable Objects/Building Animations/Particle System Emitter")]
public class ScriptablePSAnimation : ScriptableAnimation
{
    [SerializeField]
    private float _delay;

    float _duration;

    public override IBuildingAnimation CreateAnimation(CachedGameObject cgo)
    {
        _duration = 0;
        var animation = new BuildingPSEmitter(cgo.particleSystem, _delay);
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
