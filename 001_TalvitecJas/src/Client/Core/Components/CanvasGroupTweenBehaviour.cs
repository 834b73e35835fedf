/*
 * Fades each configured CanvasGroup toward its target alpha, either step by step through Tween or
 * instantly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public class CanvasGroupTweenBehaviour : BaseTweenBehaviour
    {
        [Serializable]
        private class ItemSettings
        {
            public CanvasGroup target;
            public float alpha;
        }

        [SerializeField] private List<ItemSettings> settings = null;

        public override bool Tween(float speed, float dt)
        {
            var tweenFinished = true;
            foreach (var item in settings)
            {
                // Each call closes dt*speed of the remaining gap; e.g. 0 toward 1 with dt*speed
                // 0.1 gives 0.1, then 0.19. Lerp clamps t, so dt*speed of 1 or more lands exactly.
                var alpha = Mathf.Lerp(item.target.alpha, item.alpha, dt * speed);
                // An item counts as done within 0.0001 of its target; Tween returns true only when
                // every item is done.
                var finished = Mathf.Abs(alpha - item.alpha) < 0.0001f;
                item.target.alpha = alpha;
                tweenFinished &= finished;
            }
            return tweenFinished;
        }

        public override void ApplyImmediately()
        {
            foreach (var item in settings)
            {
                item.target.alpha = item.alpha;
            }
        }
    }
}
