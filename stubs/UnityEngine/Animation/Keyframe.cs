// Stand-in for UnityEngine.Keyframe: a key of an AnimationCurve (time, value and tangents).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
            inWeight = outWeight = 1f / 3f;
            weightedMode = 0;
        }

        public float time { get; set; }

        public float value { get; set; }

        public float inTangent { get; set; }

        public float outTangent { get; set; }

        public float inWeight { get; set; }

        public float outWeight { get; set; }

        public int weightedMode { get; set; }
    }
}
