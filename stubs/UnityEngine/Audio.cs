// Stand-in for Unity's AudioClip and AudioSource: playback time runs with the frames (engine stand-in; see README).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed partial class AudioClip : Object
    {
        int m_Samples;
        int m_Frequency = 44100;

        internal AudioClip() { }

        /// <summary>
        /// channels and stream are ignored here, so the clip has no channels value as Unity's clip
        /// does; the length comes only from samples divided by frequency.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.m_Samples = Math.Max(0, lengthSamples);
            clip.m_Frequency = Math.Max(1, frequency);
            return clip;
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
        {
            return Create(name, lengthSamples, channels, frequency, stream);
        }

        public float length { get { return m_Frequency > 0 ? (float)m_Samples / m_Frequency : 0f; } }
    }

    public partial class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] float m_Volume = 1f;
        [SerializeField] bool m_Loop;
        [SerializeField] bool m_PlayOnAwake = true;

        bool m_Playing;
        bool m_Paused;
        float m_Time;
        readonly List<float> m_OneShots = new List<float>();

        public AudioClip clip
        {
            get { return m_Clip; }
            set
            {
                if (ReferenceEquals(m_Clip, value)) return;
                m_Clip = value;
                m_Time = 0f;
            }
        }

        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        /// <summary>Taken and ignored: the app only sets the normal pitch, 1.</summary>
        public float pitch { set { } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }

        public bool isPlaying { get { return (m_Playing && !m_Paused) || m_OneShots.Count > 0; } }

        public float time
        {
            get { return m_Time; }
            set { m_Time = m_Clip == null ? 0f : Mathf.Clamp(value, 0f, m_Clip.length); }
        }

        public void Play()
        {
            if (m_Clip == null || !isActiveAndEnabledInternal) return;
            if (!m_Paused || !m_Playing) m_Time = 0f;
            m_Playing = true;
            m_Paused = false;
        }

        /// <summary>
        /// volumeScale is ignored here, unlike Unity; a one-shot is only a countdown of its clip
        /// length that keeps isPlaying true until it runs out.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null || !isActiveAndEnabledInternal) return;
            if (clip.length > 0f) m_OneShots.Add(clip.length);
        }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
            m_Time = 0f;
            m_OneShots.Clear();
        }

        public void Pause()
        {
            if (m_Playing) m_Paused = true;
        }

        bool isActiveAndEnabledInternal { get { return enabled && gameObject != null && gameObject.activeInHierarchy && !gameObject.m_IsAsset; } }

        internal override void OnEngineEnable()
        {
            if (m_PlayOnAwake && m_Clip != null) Play();
        }

        internal override void OnEngineDisable()
        {
            m_Playing = false;
            m_Paused = false;
            m_OneShots.Clear();
        }

        /// <summary>Playback time runs in real time (audio ignores Time.timeScale).</summary>
        internal void Tick(float dt)
        {
            for (int i = m_OneShots.Count - 1; i >= 0; i--)
            {
                m_OneShots[i] -= dt;
                if (m_OneShots[i] <= 0f) m_OneShots.RemoveAt(i);
            }
            if (!m_Playing || m_Paused) return;
            if (m_Clip == null)
            {
                m_Playing = false;
                return;
            }
            m_Time += dt;
            float len = m_Clip.length;
            if (m_Time >= len)
            {
                if (m_Loop && len > 0f)
                {
                    m_Time %= len;
                }
                else
                {
                    m_Playing = false;
                    m_Time = 0f;
                }
            }
        }
    }
}
