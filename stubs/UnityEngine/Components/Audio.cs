// Stand-in for Unity audio: AudioSource, AudioClip, AudioListener and UnityEngine.Audio's mixer types. Nothing is
// heard: a source counts as playing in game time until its clip's length has passed (for ever when it loops).
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        [field: SerializeField] public float length { get; set; }
    }

    public sealed class AudioListener : Behaviour
    {
    }

    public sealed class AudioSource : Behaviour
    {
        private bool m_Playing, m_Paused;
        private float m_Start;

        [field: SerializeField] public AudioClip clip { get; set; }
        [field: SerializeField] public float volume { get; set; } = 1f;
        [field: SerializeField] public bool mute { get; set; }
        [field: SerializeField] public bool loop { get; set; }

        public bool isPlaying
        {
            get
            {
                if (m_Playing && !m_Paused && !loop && (clip == null || Time.time >= m_Start + clip.length)) m_Playing = false;
                return m_Playing && !m_Paused;
            }
        }

        public void Play() { PlayDelayed(0); }

        public void PlayDelayed(float delay)
        {
            m_Playing = true;
            m_Paused = false;
            m_Start = Time.time + delay;
        }

        // One-shots overlap whatever plays and are not reported by isPlaying, as in Unity.
        public void PlayOneShot(AudioClip clip) { }

        public void PlayOneShot(AudioClip clip, float volumeScale) { }

        public void Stop() { m_Playing = m_Paused = false; }

        public void Pause() { if (isPlaying) m_Paused = true; }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerSnapshot : Object
    {
        public void TransitionTo(float timeToReach) { }
    }
}
