// Stand-in for Unity's ParticleSystem with its main and emission modules, MinMaxCurve, Particle and the related
// enums. Nothing is emitted or drawn: a played system counts as playing in game time until its duration plus the
// longest start lifetime has passed (for ever when it loops) or until it is stopped.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ParticleSystemCurveMode { Constant = 0, Curve = 1, TwoCurves = 2, TwoConstants = 3 }

    public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }

    public sealed class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public ParticleSystemCurveMode mode { get; set; }
            public float constantMin { get; set; }
            public float constantMax { get; set; }
            public AnimationCurve curve { get { return curveMax; } set { curveMax = value; } }
            public AnimationCurve curveMin { get; set; }
            public AnimationCurve curveMax { get; set; }

            public float constant { get { return constantMax; } set { constantMax = value; } }

            public MinMaxCurve(float constant) : this() { constantMin = constantMax = constant; }

            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        public struct Particle
        {
            public Vector3 position { get; set; }
            public Vector3 rotation3D { get; set; }
            public Vector3 startSize3D { get; set; }
            public Color32 startColor { get; set; }
        }

        // Views onto the system's settings, as in Unity: changing a copied module changes the system.
        public struct MainModule
        {
            private readonly ParticleSystem m_System;
            internal MainModule(ParticleSystem system) { m_System = system; }

            public float duration { get { return m_System.m_Duration; } set { m_System.m_Duration = value; } }
            public bool loop { get { return m_System.m_Loop; } set { m_System.m_Loop = value; } }
            public MinMaxCurve startLifetime { get { return m_System.m_StartLifetime; } set { m_System.m_StartLifetime = value; } }
            public int maxParticles { get { return m_System.m_MaxParticles; } set { m_System.m_MaxParticles = value; } }
        }

        public struct EmissionModule
        {
            private readonly ParticleSystem m_System;
            internal EmissionModule(ParticleSystem system) { m_System = system; }

            public bool enabled { get { return m_System.m_Emitting; } set { m_System.m_Emitting = value; } }
        }

        [SerializeField] private float m_Duration = 5f;
        [SerializeField] private bool m_Loop = true;
        [SerializeField] private MinMaxCurve m_StartLifetime = 5f;
        [SerializeField] private int m_MaxParticles = 1000;
        [SerializeField] private bool m_Emitting = true;
        [SerializeField] private bool m_PlayOnAwake = true;
        private bool m_Playing;
        private float m_PlayStart;

        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }

        public bool isPlaying
        {
            get
            {
                // Only constantMax of startLifetime counts, so curve modes are read as a constant.
                if (m_Playing && !m_Loop && Time.time >= m_PlayStart + m_Duration + m_StartLifetime.constantMax) m_Playing = false;
                return m_Playing;
            }
        }

        /// <summary>
        /// Turns true as soon as playing ends, while Unity waits until the remaining particles have
        /// died.
        /// </summary>
        public bool isStopped { get { return !isPlaying; } }

        private void OnEnable() { if (m_PlayOnAwake) Play(false); }

        private void OnDisable() { m_Playing = false; }

        public void Play() { Play(true); }

        public void Play(bool withChildren)
        {
            foreach (var ps in Systems(withChildren))
            {
                if (ps.isPlaying) continue;
                ps.m_Playing = true;
                ps.m_PlayStart = Time.time;
            }
        }

        public void Stop() { Stop(true); }

        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior = ParticleSystemStopBehavior.StopEmitting)
        {
            // stopBehavior is ignored and nothing is cleared, since no particles exist.
            foreach (var ps in Systems(withChildren)) ps.m_Playing = false;
        }

        /// <summary>
        /// Does nothing: no particles are stored, unlike Unity, which replaces the live particles.
        /// </summary>
        public void SetParticles(Particle[] particles, int size) { }

        private IEnumerable<ParticleSystem> Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }
    }
}
