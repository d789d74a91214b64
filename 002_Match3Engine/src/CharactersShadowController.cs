/*
 * Draws shadows as particles of one ParticleSystem, one particle for each registered Transform.
 * Callers add ParticleData entries. Every Update rewrites the particle array from each target's
 * current position and rotation, then hands the first targetsCount entries to the system. This way
 * the shadows follow their targets instead of being simulated.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharactersShadowController : MonoBehaviour
{
    public static CharactersShadowController instance;

    private const int MAX_PARTICLES = 100;
    public const float SHADOW_SIZE = 1.28f;

    public struct ParticleData
    {
        public Transform _transform;
        public ParticleSystem.Particle _particle;
        public ParticleData(Transform transform, Vector3 scale, Color color)
        {
            _transform = transform;
            _particle = new ParticleSystem.Particle();
            // Size is the given scale multiplied by SHADOW_SIZE: for example, scale (1,1,1) gives
            // 1.28 on each axis.
            _particle.startSize3D = scale * SHADOW_SIZE;
            _particle.startColor = color;
        }
        public ParticleSystem.Particle GetParticle()
        {
            _particle.position = _transform.position;
            _particle.rotation3D = _transform.eulerAngles * -1;
            return _particle;
        }
    }

    public ParticleSystem particleSystem;
    
    ParticleSystem.Particle[] particles = new ParticleSystem.Particle[MAX_PARTICLES];
    int targetsCount;
    List<ParticleData> targets = new List<ParticleData>();

    private void Awake()
    {
        instance = this;
        var main = particleSystem.main;
        main.maxParticles = MAX_PARTICLES;
    }

    void SetData()
    {
        // Only the first targets.Count slots are filled and passed on; the array has MAX_PARTICLES
        // (100) slots.
        targetsCount = targets.Count;
        for (int i = 0; i < targetsCount; i++)
        {
            particles[i] = targets[i].GetParticle();
        }
    }

    private void Update()
    {
        SetData();
        particleSystem.SetParticles(particles, targetsCount);
    }

    public void AddParticle(ParticleData particle)
    {
        targets.Add(particle);
    }

    public void RemoveParticle(ParticleData particle)
    {
        targets.Remove(particle);
    }
}
