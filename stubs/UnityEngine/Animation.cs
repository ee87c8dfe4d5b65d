// Stand-in for Unity's legacy Animation, AnimationState and AnimationClip: clips play for their length (engine stand-in; see README).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed partial class AnimationClip : Object
    {
        [SerializeField] float m_Length;

        public AnimationClip() { }

        /// <summary>The clip's duration in seconds (settable here so the host can make clips).</summary>
        public float length { get { return m_Length; } set { m_Length = Math.Max(0f, value); } }
        public WrapMode wrapMode { get; set; }
    }

    /// <summary>
    /// Only Default and ClampForever exist here, while Unity's WrapMode also has Once, Loop and
    /// PingPong, so in Tick every clip that is not ClampForever stops at its end and none loops.
    /// </summary>
    public enum WrapMode
    {
        Default = 0,
        ClampForever = 8
    }

    public sealed partial class AnimationState
    {
        internal bool m_Enabled;
        float m_Time;

        internal AnimationState(string name, AnimationClip clip)
        {
            this.name = name;
            this.clip = clip;
        }

        public string name { get; set; }
        public AnimationClip clip { get; private set; }
        public float length { get { return clip != null ? clip.length : 0f; } }
        public float time { get { return m_Time; } set { m_Time = value; } }
        public float normalizedTime
        {
            get { return length > 0f ? m_Time / length : 0f; }
            set { m_Time = value * length; }
        }
        /// <summary>
        /// Advances the time; at the end a ClampForever clip holds its last frame, others stop.
        /// </summary>
        internal void Tick(float dt)
        {
            if (!m_Enabled) return;
            m_Time += dt;
            float len = length;
            if (m_Time < len && m_Time >= 0f) return;
            if (clip != null && clip.wrapMode == WrapMode.ClampForever)
            {
                m_Time = Mathf.Clamp(m_Time, 0f, len);
            }
            else
            {
                m_Enabled = false;
                m_Time = 0f;
            }
        }
    }

    public sealed partial class Animation : Behaviour, IEnumerable
    {
        [SerializeField] AnimationClip m_Animation;
        [SerializeField] AnimationClip[] m_Animations = new AnimationClip[0];
        [SerializeField] bool m_PlayAutomatically = true;

        readonly List<AnimationState> m_States = new List<AnimationState>();

        public AnimationClip clip { get { return m_Animation; } set { m_Animation = value; } }
        public bool playAutomatically { get { return m_PlayAutomatically; } set { m_PlayAutomatically = value; } }

        void SyncStates()
        {
            List<AnimationClip> clips = new List<AnimationClip>();
            if (m_Animation != null) clips.Add(m_Animation);
            if (m_Animations != null) clips.AddRange(m_Animations);
            foreach (AnimationClip c in clips)
            {
                if (c != null && Find(c.name) == null) m_States.Add(new AnimationState(c.name, c));
            }
        }

        AnimationState Find(string name)
        {
            foreach (AnimationState s in m_States)
            {
                if (s.name == name) return s;
            }
            return null;
        }

        public AnimationState this[string name]
        {
            get
            {
                SyncStates();
                return Find(name);
            }
        }

        public bool Play() { return m_Animation != null && Play(m_Animation.name); }

        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            if (state == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            if (gameObject == null || !gameObject.activeInHierarchy) return false;
            foreach (AnimationState s in m_States)
            {
                if (!ReferenceEquals(s, state)) s.m_Enabled = false;
            }
            state.m_Enabled = true;
            return true;
        }

        public void Stop()
        {
            SyncStates();
            foreach (AnimationState s in m_States)
            {
                s.m_Enabled = false;
                s.time = 0f;
            }
        }

        public IEnumerator GetEnumerator()
        {
            SyncStates();
            return m_States.ToArray().GetEnumerator();
        }

        internal override void OnEngineEnable()
        {
            if (m_PlayAutomatically && m_Animation != null) Play();
        }

        internal override void OnEngineDisable()
        {
            foreach (AnimationState s in m_States) s.m_Enabled = false;
        }

        internal void Tick(float dt)
        {
            foreach (AnimationState s in m_States.ToArray()) s.Tick(dt);
        }
    }
}
