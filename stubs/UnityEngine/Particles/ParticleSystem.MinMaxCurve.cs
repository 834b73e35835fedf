// Stand-in for UnityEngine.ParticleSystem.MinMaxCurve: a value given as a constant, a random range or curves.
using System;

namespace UnityEngine
{
    public partial class ParticleSystem
    {
        [Serializable]
        public struct MinMaxCurve
        {
            public MinMaxCurve(float constant) : this()
            {
                mode = ParticleSystemCurveMode.Constant;
                constantMin = constantMax = constant;
                curveMultiplier = 1f;
            }

            public MinMaxCurve(float min, float max) : this()
            {
                mode = ParticleSystemCurveMode.TwoConstants;
                constantMin = min;
                constantMax = max;
                curveMultiplier = 1f;
            }

            public MinMaxCurve(float multiplier, AnimationCurve curve) : this()
            {
                mode = ParticleSystemCurveMode.Curve;
                curveMultiplier = multiplier;
                curveMax = curve;
            }

            public MinMaxCurve(float multiplier, AnimationCurve min, AnimationCurve max) : this()
            {
                mode = ParticleSystemCurveMode.TwoCurves;
                curveMultiplier = multiplier;
                curveMin = min;
                curveMax = max;
            }

            public ParticleSystemCurveMode mode { get; set; }

            public float constant
            {
                get => constantMax;
                set => constantMin = constantMax = value;
            }

            public float constantMin { get; set; }

            public float constantMax { get; set; }

            public float curveMultiplier { get; set; }

            public AnimationCurve curve
            {
                get => curveMax;
                set => curveMax = value;
            }

            public AnimationCurve curveMin { get; set; }

            public AnimationCurve curveMax { get; set; }

            public float Evaluate(float time) => Evaluate(time, 1f);

            public float Evaluate(float time, float lerpFactor)
            {
                switch (mode)
                {
                    case ParticleSystemCurveMode.TwoConstants:
                        return Mathf.Lerp(constantMin, constantMax, lerpFactor);
                    case ParticleSystemCurveMode.Curve:
                        // A missing curve counts as 0 in this stub. Unity's Evaluate reads the
                        // curve directly, so a null one throws.
                        return (curveMax?.Evaluate(time) ?? 0f) * curveMultiplier;
                    case ParticleSystemCurveMode.TwoCurves:
                        return Mathf.Lerp(curveMin?.Evaluate(time) ?? 0f, curveMax?.Evaluate(time) ?? 0f, lerpFactor) * curveMultiplier;
                    default:
                        return constantMax;
                }
            }

            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }
    }
}
