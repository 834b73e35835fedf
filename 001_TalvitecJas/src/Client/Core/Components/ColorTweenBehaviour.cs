/*
 * Tweens the color of each configured Graphic toward its target color, either step by step through
 * Tween or instantly. Entries whose target is missing are skipped.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Talvitec.Jas.Client.Core.Components
{
    public class ColorTweenBehaviour : BaseTweenBehaviour
    {
        [Serializable]
        private class ItemSettings
        {
            public Graphic target;
            public Color color;
        }

        [SerializeField] private List<ItemSettings> settings = null;

        public override bool Tween(float speed, float dt)
        {
            var tweenFinished = true;
            foreach (var item in settings)
            {
                // Unity's bool conversion is false for null or destroyed objects; skipped entries
                // leave the completion result unchanged.
                if (item.target)
                {
                    var color = Color.Lerp(item.target.color, item.color, dt * speed);
                    // Unity's Color equality allows a tiny tolerance, so the ever-shrinking lerp
                    // steps can still compare equal to the target and finish.
                    var finished = color == item.color;
                    item.target.color = color;
                    tweenFinished &= finished;
                }
            }
            return tweenFinished;
        }

        public override void ApplyImmediately()
        {
            foreach (var item in settings)
            {
                if (item.target)
                {
                    item.target.color = item.color;
                }
            }
        }
    }
}
