// Stand-in helper for UnityEngine.Mathf.PerlinNoise: classic 2D gradient noise scaled to 0..1.
namespace UnityEngine
{
    internal static class Noise
    {
        private static readonly int[] P = Build();

        private static int[] Build()
        {
            var rnd = new System.Random(0);
            var perm = new int[256];
            for (var i = 0; i < 256; i++) perm[i] = i;
            for (var i = 255; i > 0; i--)
            {
                var j = rnd.Next(i + 1);
                (perm[i], perm[j]) = (perm[j], perm[i]);
            }
            var p = new int[512];
            for (var i = 0; i < 512; i++) p[i] = perm[i & 255];
            return p;
        }

        private static float Fade(float t) => t * t * t * (t * (t * 6f - 15f) + 10f);

        private static float Grad(int hash, float x, float y)
        {
            var h = hash & 3;
            return ((h & 1) == 0 ? x : -x) + ((h & 2) == 0 ? y : -y);
        }

        public static float Perlin(float x, float y)
        {
            var xi = (int)System.Math.Floor(x) & 255;
            var yi = (int)System.Math.Floor(y) & 255;
            x -= (float)System.Math.Floor(x);
            y -= (float)System.Math.Floor(y);
            var u = Fade(x);
            var v = Fade(y);
            var a = P[xi] + yi;
            var b = P[xi + 1] + yi;
            var n = Mathf.LerpUnclamped(
                Mathf.LerpUnclamped(Grad(P[a], x, y), Grad(P[b], x - 1, y), u),
                Mathf.LerpUnclamped(Grad(P[a + 1], x, y - 1), Grad(P[b + 1], x - 1, y - 1), u), v);
            // The clamp keeps every result within 0..1, whereas Unity's PerlinNoise can return
            // values slightly below 0 or above 1.
            return Mathf.Clamp01((n + 1f) * 0.5f);
        }
    }
}
