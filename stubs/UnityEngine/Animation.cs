// A stand-in of the Unity engine's Animation and AnimationState, keeping state only: it remembers whether a clip was played and each clip's speed, and moves nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animation : Behaviour
    {
        private bool m_IsPlaying;
        private Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();

        public bool isPlaying => m_IsPlaying;

        public bool Play(string animation)
        {
            if (animation == null) return false;
            m_IsPlaying = true;
            return true;
        }

        /// <summary>The state of the clip of that name; one state per name, made on first use.</summary>
        public AnimationState this[string name]
        {
            get
            {
                if (!m_States.TryGetValue(name, out AnimationState state))
                {
                    state = new AnimationState();
                    m_States[name] = state;
                }
                return state;
            }
        }
    }

    [System.Serializable]
    public class AnimationState
    {
        public float speed = 1f;
    }
}
