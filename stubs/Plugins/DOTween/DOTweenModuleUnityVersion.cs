// Stand-in for DG.Tweening.DOTweenModuleUnityVersion: waiting for a tween in a coroutine.
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTweenModuleUnityVersion
    {
        /// <summary>Waits until the tween is complete or killed.</summary>
        public static CustomYieldInstruction WaitForCompletion(this Tween t, bool returnCustomYieldInstruction)
        {
            return new WaitUntil(() => !t.active || t.m_IsComplete);
        }
    }
}
