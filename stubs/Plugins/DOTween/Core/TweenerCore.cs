// Stand-in for DG.Tweening.Core.TweenerCore<T1, T2, TPlugOptions>: a tweener whose start value is read when it first
// plays; the value at each step comes from the interpolation it was made with.
using System;

namespace DG.Tweening.Core
{
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        private readonly Func<Action<float, int>> m_Startup;
        private Action<float, int> m_Apply;

        /// <param name="startup">Reads the start value and returns what sets the value at a progress.</param>
        internal TweenerCore(Func<Action<float, int>> startup, float duration, object target)
        {
            m_Startup = startup;
            m_Duration = duration;
            m_Target = target;
            TweenManager.Add(this);
        }

        internal override void Apply(float easedProgress, int increments)
        {
            m_Apply ??= m_Startup();
            m_Apply(easedProgress, increments);
        }
    }
}
