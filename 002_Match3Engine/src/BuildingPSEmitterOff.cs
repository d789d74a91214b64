/*
 * Stops a particle system from emitting after a delay and estimates how long its remaining
 * particles take to finish. The estimate is taken once in the constructor as the largest value
 * among the system and its child systems, and it stays 0 when no system is given.
 */
using UnityEngine;

public class BuildingPSEmitterOff : IBuildingAnimation
{
    ParticleSystem _ps;
    float _delay;

    public BuildingPSEmitterOff(ParticleSystem ps, float delay)
    {
        _ps = ps;
        _delay = delay;
        if (ps != null)
        {
            var maxDuration = 0f;
            var pss = ps.GetComponentsInChildren<ParticleSystem>();

            for (int i = 0; i < pss.Length; i++)
            {
                float tmpMaxDuration = MaxParticleLifeTime(pss[i]);

                if (tmpMaxDuration > maxDuration)
                {
                    maxDuration = tmpMaxDuration;
                }
            }
           
            Duration = maxDuration;
        }
    }

    public float Duration { get; private set; }

    /// <summary>
    /// Curve modes read the curve, using the upper one for TwoCurves. Constant modes use
    /// constantMax plus the system's duration.
    /// </summary>
    private float MaxParticleLifeTime(ParticleSystem particleSystem)
    {
        var main = particleSystem.main;
        switch (main.startLifetime.mode)
        {
            case ParticleSystemCurveMode.Curve:
                return CurveLifeTime(particleSystem.main.startLifetime.curve);

            case ParticleSystemCurveMode.TwoCurves:
                return CurveLifeTime(particleSystem.main.startLifetime.curveMax);

            default:
                return ConstantLifeTime(particleSystem);
        }
    }

    /// <summary>
    /// Takes the largest key time plus key value, so keys (0, 1.5) and (1, 2) give 3.
    /// </summary>
    private float CurveLifeTime(AnimationCurve curve)
    {
        float maxTime = 0f;

        foreach (var curveKey in curve.keys)
        {
            float animTime = curveKey.time + curveKey.value;

            if (animTime > maxTime)
            {
                maxTime = animTime;
            }
        }

        return maxTime;
    }

    private float ConstantLifeTime(ParticleSystem particleSystem)
    {
        var main = particleSystem.main;
        return main.startLifetime.constantMax + particleSystem.main.duration;
    }

    public void Play()
    {
        if (_ps == null)
        {
            if (ResourceManager.GetGeneralSettings().DebugMode)
            {
                Debug.LogErrorFormat( "Petr tut net particlov:{0}. Fix this shit", this );
            }
            return;
        }
        // StopEmitting, with children included, halts new particles but lets live ones run out,
        // and that remaining span is what Duration estimates.
        InvokeHelper.Invoke(() => _ps.Stop(true, ParticleSystemStopBehavior.StopEmitting), _delay);
    }
}
