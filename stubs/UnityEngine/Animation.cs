// A stand-in of the Unity engine's Animation and AnimationState, keeping state only: it remembers which clip was played, when, and each clip's speed, and moves nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animation : Behaviour
    {
        private bool m_IsPlaying;
        private string m_Clip;
        private float m_PlayTime;
        private Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();

        public bool isPlaying => m_IsPlaying;

        /// <summary>The name of the clip last played, or null.</summary>
        public string clipName => m_Clip;

        /// <summary>The game time (Time.time) the last clip was started at.</summary>
        public float playTime => m_PlayTime;

        public bool Play(string animation)
        {
            if (animation == null) return false;
            m_Clip = animation;
            m_PlayTime = Time.time;
            m_IsPlaying = true;
            this[animation].time = 0f;
            return true;
        }

        public void Stop()
        {
            m_IsPlaying = false;
        }

        public bool IsPlaying(string name) => m_IsPlaying && m_Clip == name;

        /// <summary>The state of the clip of that name; one state per name, made on first use.</summary>
        public AnimationState this[string name]
        {
            get
            {
                if (!m_States.TryGetValue(name, out AnimationState state))
                {
                    state = new AnimationState(name);
                    m_States[name] = state;
                }
                return state;
            }
        }
    }

    [System.Serializable]
    public class AnimationState
    {
        public string name;
        public float speed = 1f;
        public float time;

        public AnimationState(string name) { this.name = name; }
    }
}
