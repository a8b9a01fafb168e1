// A stand-in of the Unity engine's AudioClip, AudioSource and AudioLowPassFilter, keeping state only: a source knows what it plays and for how long, and sounds nothing.
using UnityEngine.Audio;

namespace UnityEngine
{
    /// <summary>A clip: a blank sound of a set length.</summary>
    public class AudioClip : Object
    {
        private int m_Samples;
        private int m_Frequency = 44100;

        AudioClip() { }

        /// <summary>The length in seconds: samples / frequency.</summary>
        public float length => m_Frequency > 0 ? (float)m_Samples / m_Frequency : 0f;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip
            {
                name = name,
                m_Samples = lengthSamples,
                m_Frequency = frequency
            };
        }
    }

    /// <summary>
    /// A source: it plays from Play() until Stop(), or until its clip's length of game time has
    /// passed.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp01(value); }
        }
        public bool mute { get; set; }
        public AudioMixerGroup outputAudioMixerGroup { get; set; }

        private float m_Volume = 1f;
        private bool m_Playing;
        private float m_PlayStart;
        private AudioClip m_PlayingClip;

        public bool isPlaying
        {
            get
            {
                if (!m_Playing) return false;
                if (m_PlayingClip == null || Time.time - m_PlayStart >= m_PlayingClip.length) return false;
                return true;
            }
        }

        public void Play()
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("This audio source is disabled or inactive, so it does not play");
                return;
            }
            if (clip == null) return;
            m_Playing = true;
            m_PlayingClip = clip;
            m_PlayStart = Time.time;
        }

        public void Stop()
        {
            m_Playing = false;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("This audio source is disabled or inactive, so it does not play");
                return;
            }
        }
    }

    public class AudioLowPassFilter : Behaviour
    {
    }
}
