// Stand-in for UnityEngine.Gradient: colour and alpha keys blended by time (0..1).
using System;

namespace UnityEngine
{
    [Serializable]
    public class Gradient
    {
        /// <summary>
        /// Unity's getter returns a copy of the keys. This one returns the stored array, so writing
        /// its elements changes the gradient.
        /// </summary>
        public GradientColorKey[] colorKeys { get; set; } = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };

        public GradientAlphaKey[] alphaKeys { get; set; } = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        public GradientMode mode { get; set; }

        public Color Evaluate(float time)
        {
            var c = Blend(colorKeys.Length, i => colorKeys[i].time, i => (Vector4)colorKeys[i].color, time);
            var a = Blend(alphaKeys.Length, i => alphaKeys[i].time, i => new Vector4(alphaKeys[i].alpha, 0f, 0f, 0f), time);
            return new Color(c.x, c.y, c.z, a.x);
        }

        private Vector4 Blend(int count, Func<int, float> timeOf, Func<int, Vector4> valueOf, float time)
        {
            if (count == 0) return Vector4.one;
            if (time <= timeOf(0)) return valueOf(0);
            for (var i = 1; i < count; i++)
            {
                if (time > timeOf(i)) continue;
                if (mode == GradientMode.Fixed) return valueOf(i);
                var t = (time - timeOf(i - 1)) / Mathf.Max(1e-6f, timeOf(i) - timeOf(i - 1));
                var a = valueOf(i - 1);
                var b = valueOf(i);
                return a + (b - a) * t;
            }
            return valueOf(count - 1);
        }
    }
}
