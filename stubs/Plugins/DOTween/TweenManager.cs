// Part of the DOTween stand-in: the playing tweens, ticked once a frame by a [DOTween] object made on the first tween
// (as DOTween itself does).
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    internal static class TweenManager
    {
        private static readonly List<Tween> s_Tweens = new List<Tween>();
        private static DOTweenComponent s_Component;

        internal static IEnumerable<Tween> Tweens => s_Tweens.ToArray();

        internal static void Add(Tween tween)
        {
            s_Tweens.Add(tween);
            if (s_Component == null)
            {
                var go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                s_Component = go.AddComponent<DOTweenComponent>();
            }
        }

        internal static void Remove(Tween tween)
        {
            s_Tweens.Remove(tween);
        }

        internal static void Update(float deltaTime)
        {
            foreach (var tween in s_Tweens.ToArray())
                tween.Update(deltaTime);
        }
    }
}
