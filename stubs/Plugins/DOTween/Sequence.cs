// Stand-in for DG.Tweening.Sequence: tweens and intervals played one after another as one tween.
using System.Collections.Generic;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        private readonly List<KeyValuePair<float, Tween>> m_Items = new List<KeyValuePair<float, Tween>>();

        internal Sequence()
        {
            m_Ease = Ease.Linear;
            TweenManager.Add(this);
        }

        internal void AppendTween(Tween tween)
        {
            TweenManager.Remove(tween);
            tween.m_IsSequenced = true;
            tween.m_IsPlaying = false;
            m_Items.Add(new KeyValuePair<float, Tween>(m_Duration, tween));
            m_Duration += tween.FullDuration;
        }

        internal void AppendInterval(float interval)
        {
            m_Duration += interval;
        }

        /// <summary>Children that have started take their place in time; later ones wait.</summary>
        internal override void Apply(float easedProgress, int increments)
        {
            var position = easedProgress * m_Duration;
            foreach (var item in m_Items)
            {
                if (position < item.Key || !item.Value.active) continue;
                item.Value.Goto(position - item.Key);
            }
        }
    }
}
