// A stand-in of the Unity engine's AnimationCurve, Keyframe and WrapMode: Hermite curves through keys,
// clamped before them, clamped or looped after them.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }
    }

    public enum WrapMode
    {
        Loop = 2,
        ClampForever = 8
    }

    [Serializable]
    public class AnimationCurve
    {
        private Keyframe[] m_Keys;

        public WrapMode postWrapMode = WrapMode.ClampForever;

        public AnimationCurve(params Keyframe[] keys)
        {
            m_Keys = keys ?? new Keyframe[0];
            Array.Sort(m_Keys, (a, b) => a.time.CompareTo(b.time));
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            // Unity's Linear returns a curve with one key at (timeStart, valueStart) when the two
            // times are equal. This stub has no such check, so it divides by zero and keeps two
            // keys at the same time.
            float slope = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, slope), new Keyframe(timeEnd, valueEnd, slope, 0f));
        }

        public float Evaluate(float time)
        {
            if (m_Keys.Length == 0) return 0f;
            Keyframe last = m_Keys[m_Keys.Length - 1];
            float span = last.time - m_Keys[0].time;
            if (span > 0f && time > last.time && postWrapMode == WrapMode.Loop)
                time = m_Keys[0].time + Mathf.Repeat(time - m_Keys[0].time, span);
            if (time <= m_Keys[0].time) return m_Keys[0].value;
            if (time >= last.time) return last.value;

            int i = 0;
            while (m_Keys[i + 1].time < time) i++;
            Keyframe k0 = m_Keys[i], k1 = m_Keys[i + 1];
            float dt = k1.time - k0.time;
            float t = (time - k0.time) / dt;
            float t2 = t * t, t3 = t2 * t;
            float h00 = 2f * t3 - 3f * t2 + 1f;
            float h10 = t3 - 2f * t2 + t;
            float h01 = -2f * t3 + 3f * t2;
            float h11 = t3 - t2;
            return h00 * k0.value + h10 * dt * k0.outTangent + h01 * k1.value + h11 * dt * k1.inTangent;
        }
    }
}
