// Stand-in for UnityEngine.Keyframe: a key of an AnimationCurve (time, value and tangents), kept in Unity's serialized
// fields (m_Time, m_Value, ...), so a description gives a curve's keys as Unity's asset holds them.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        private float m_Time;
        private float m_Value;
        private float m_InTangent;
        private float m_OutTangent;
        private int m_WeightedMode;
        private float m_InWeight;
        private float m_OutWeight;

        public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            m_Time = time;
            m_Value = value;
            m_InTangent = inTangent;
            m_OutTangent = outTangent;
            m_InWeight = m_OutWeight = 1f / 3f;
            m_WeightedMode = 0;
        }

        public float time { get => m_Time; set => m_Time = value; }

        public float value { get => m_Value; set => m_Value = value; }

        public float inTangent { get => m_InTangent; set => m_InTangent = value; }

        public float outTangent { get => m_OutTangent; set => m_OutTangent = value; }

        public float inWeight { get => m_InWeight; set => m_InWeight = value; }

        public float outWeight { get => m_OutWeight; set => m_OutWeight = value; }

        public int weightedMode { get => m_WeightedMode; set => m_WeightedMode = value; }
    }
}
