// Stand-in for UnityEngine.Random: a pseudo-random source with Unity's ranges (float max inclusive, int max exclusive).
using System;

namespace UnityEngine
{
    public class Random
    {
        private static System.Random s_Random = new System.Random();

        /// <summary>
        /// NextDouble never returns 1, so value and the float Range never reach their upper end,
        /// unlike Unity, whose ranges include it.
        /// </summary>
        public static float value => (float)s_Random.NextDouble();

        public static float Range(float minInclusive, float maxInclusive)
            => minInclusive + (float)(s_Random.NextDouble() * ((double)maxInclusive - minInclusive));

        public static int Range(int minInclusive, int maxExclusive)
            => minInclusive >= maxExclusive ? minInclusive : s_Random.Next(minInclusive, maxExclusive);

        public static Vector2 insideUnitCircle
        {
            get
            {
                var angle = value * 2f * Mathf.PI;
                var r = Mathf.Sqrt(value);
                return new Vector2(Mathf.Cos(angle) * r, Mathf.Sin(angle) * r);
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                var z = Range(-1f, 1f);
                var angle = value * 2f * Mathf.PI;
                var r = Mathf.Sqrt(1f - z * z);
                return new Vector3(Mathf.Cos(angle) * r, Mathf.Sin(angle) * r, z);
            }
        }

        public static Vector3 insideUnitSphere => onUnitSphere * (float)Math.Pow(value, 1.0 / 3.0);

        public static Quaternion rotation => Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f));
    }
}
