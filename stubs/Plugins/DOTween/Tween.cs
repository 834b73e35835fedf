// Stand-in for DG.Tweening.Tween: a timed animation. It plays from its creation, is ticked by the frame loop
// (TweenManager), eases its progress, loops, and is killed when complete. A killed tween is no longer active.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal float m_Duration;
        internal int m_Loops = 1;
        internal LoopType m_LoopType = LoopType.Restart;
        internal Ease m_Ease = Ease.OutQuad;
        internal AnimationCurve m_EaseCurve;
        internal float m_Position;
        internal bool m_IsPlaying = true;
        internal bool m_IsComplete;
        internal bool m_IsSequenced;
        internal object m_Target;

        public bool active { get; internal set; } = true;

        /// <summary>The length of all loops; infinite loops count once.</summary>
        internal float FullDuration => m_Duration * (m_Loops < 0 ? 1 : m_Loops);

        internal void Update(float deltaTime)
        {
            if (!active || !m_IsPlaying || m_IsComplete) return;
            Goto(m_Position + deltaTime);
        }

        /// <summary>Moves the tween to a time position and applies its value there.</summary>
        internal void Goto(float position)
        {
            m_Position = m_Loops < 0 ? position : Math.Min(position, FullDuration);
            int completedLoops;
            float loopPosition;
            if (m_Duration <= 0f)
            {
                completedLoops = m_Loops < 0 ? 0 : m_Loops - 1;
                loopPosition = 1f;
            }
            else
            {
                completedLoops = (int)(m_Position / m_Duration);
                loopPosition = m_Position - completedLoops * m_Duration;
                if (m_Loops >= 0 && completedLoops >= m_Loops)
                {
                    completedLoops = m_Loops - 1;
                    loopPosition = m_Duration;
                }

                loopPosition /= m_Duration;
            }

            var yoyoBack = m_LoopType == LoopType.Yoyo && completedLoops % 2 == 1;
            var linear = yoyoBack ? 1f - loopPosition : loopPosition;
            var eased = m_EaseCurve != null ? m_EaseCurve.Evaluate(linear) : EaseFunctions.Evaluate(m_Ease, linear);
            Apply(eased, m_LoopType == LoopType.Incremental ? completedLoops : 0);

            if (m_Loops >= 0 && m_Position >= FullDuration && !m_IsComplete)
            {
                m_IsComplete = true;
                if (!m_IsSequenced) Kill();
            }
        }

        internal void Kill()
        {
            if (!active) return;
            active = false;
            TweenManager.Remove(this);
        }

        /// <param name="easedProgress">The eased progress of the current loop, 0..1.</param>
        /// <param name="increments">How many whole changes to add (incremental loops).</param>
        internal abstract void Apply(float easedProgress, int increments);
    }
}
