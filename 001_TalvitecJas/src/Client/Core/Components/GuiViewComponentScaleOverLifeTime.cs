/*
 * On each event from the model, animates the uniform scale of target by sampling scaleCurve
 * through a DOTween float tween that lasts duration seconds. The tweened value runs from 0 to 1
 * when isNormalizedCurve is set, otherwise from 0 to duration, so the curve's time axis can be
 * written in seconds. Uninit kills the latest tween.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public sealed class GuiViewComponentScaleOverLifetime : GuiViewComponentBase<ModelComponentEvent<GameEventArgs>>
    {
        [SerializeField] private RectTransform target;
        [SerializeField] private AnimationCurve scaleCurve;
        [SerializeField] private float duration;

        [Tooltip(
            "If set curve values in range [0, 1] are processed. If not set curve values in range [0, duration] are processed")]
        [SerializeField]
        private bool isNormalizedCurve;

        private float _progress;

        private TweenerCore<float, float, FloatOptions> _tween;

        protected override void CustomInit()
        {
            base.CustomInit();
            Model.OnEvent.AddSubscription(HandleEvent);
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            Model.OnEvent.RemoveSubscription(HandleEvent);
            _tween?.Kill();
        }

        private void HandleEvent(object sender, GameEventArgs args)
        {
            // Reset so the tween's getter starts each run from 0.
            _progress = 0;
            
            // Only the end value depends on isNormalizedCurve; the tween's length is duration
            // seconds either way.
            _tween = DOTween.To(() => _progress, value =>
            {
                target.localScale = Vector3.one * scaleCurve.Evaluate(value);
            }, isNormalizedCurve ? 1f : duration, duration);
        }
    }
}
