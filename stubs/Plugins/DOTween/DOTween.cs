// Stand-in for DG.Tweening.DOTween: makes generic tweens and sequences, and kills tweens by target.
using System.Linq;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Sequence Sequence() => new Sequence();

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new TweenerCore<float, float, FloatOptions>(() =>
            {
                var start = getter();
                var change = endValue - start;
                return (t, increments) => setter(start + change * (t + increments));
            }, duration, null);
        }

        /// <summary>Kills the tweens whose target (or id) is targetOrId; returns how many.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            var killed = 0;
            foreach (var tween in TweenManager.Tweens.Where(t => Equals(t.m_Target, targetOrId)))
            {
                if (complete) tween.Goto(tween.FullDuration);
                tween.Kill();
                killed++;
            }

            return killed;
        }
    }
}
