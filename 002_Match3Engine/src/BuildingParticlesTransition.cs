/*
 * Activates its own game object and starts the assigned particle system, if any; forced playback
 * does nothing.
 */
using UnityEngine;

public class BuildingParticlesTransition : BuildingTransitionAnimation
{
    public ParticleSystem targetParticleSystem;

    public override void PlayAnimation()
    {
        gameObject.SetActive(true);

        if (targetParticleSystem != null)
        {
            targetParticleSystem.Play();
        }
    }

    public override void PlayForcedAnimation()
    {
    }
}
