using UnityEngine;

/// <summary>
/// Starts a particle system and its children after a delay. Duration is how long the particles
/// it emits live.
/// </summary>
public class BuildingPSEmitter : IBuildingAnimation
{
    ParticleSystem _ps;
    float _delay;

    public BuildingPSEmitter(ParticleSystem ps, float delay)
    {
        _ps = ps;
        _delay = delay;
        if (ps != null)
        {
            var maxDuration = 0f;
            var pss = ps.GetComponentsInChildren<ParticleSystem>();

            for (int i = 0; i < pss.Length; i++)
            {
                var main = pss[i].main;
                float lifeTime = main.duration + main.startLifetime.constantMax;

                if (lifeTime > maxDuration)
                {
                    maxDuration = lifeTime;
                }
            }

            Duration = maxDuration;
        }
    }

    public float Duration { get; private set; }

    public void Play()
    {
        if (_ps == null)
        {
            return;
        }
        InvokeHelper.Invoke(() => _ps.Play(true), _delay);
    }
}
