// Stand-in for DG.Tweening.DOTweenModuleUI: tweens of UI graphics.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Graphic target, float endValue, float duration)
        {
            return new TweenerCore<Color, Color, ColorOptions>(() =>
            {
                var start = target.color.a;
                var change = endValue - start;
                return (t, increments) =>
                {
                    var color = target.color;
                    color.a = start + change * (t + increments);
                    target.color = color;
                };
            }, duration, target);
        }
    }
}
