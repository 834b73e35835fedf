// Stand-in for DG.Tweening.TweenExtensions: controls a tween.
namespace DG.Tweening
{
    public static class TweenExtensions
    {
        public static bool IsPlaying(this Tween t) => t.active && t.m_IsPlaying && !t.m_IsComplete;

        /// <summary>With complete, the tween first jumps to its end.</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active) return;
            if (complete && t.m_Loops >= 0) t.Goto(t.FullDuration);
            t.Kill();
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t.active) t.m_IsPlaying = true;
            return t;
        }
    }
}
