/*
 * Plays a fade-in, pause, fade-out sequence on a UI Graphic each time the model's event fires.
 * FadeSettings describes one fade, and its useEase flag picks between a DOTween Ease value and a
 * custom AnimationCurve, with the inspector showing only the field that applies. Each event kills
 * the running sequence before building a new one, and uninit kills it too.
 */
using DG.Tweening;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.UI;

namespace Talvitec.Jas.Client.Core.Components.Models
{
    [System.Serializable]
    public class FadeSettings
    {
        public float alpha = 1f;
        public float duration = 0.5f;
        public bool useEase = true;

        [HideIf(nameof(useEase))] public AnimationCurve easeCurve;

        [ShowIf(nameof(useEase))] public Ease ease;
    }

    public class GuiViewComponentDoTweenPunchFade : GuiViewComponentBase<ModelComponentEvent<GameEventArgs>>
    {
        [SerializeField] private UnityEngine.UI.Graphic target;

        [SerializeField] private float intervalBetweenPunches = 0.5f;

        [SerializeField] private FadeSettings showState;
        [SerializeField] private FadeSettings hideState;

        private Tween _tween;

        protected override void CustomInit()
        {
            base.CustomInit();
            Model.OnEvent.AddSubscription(HandleEvent);
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            Model.OnEvent.RemoveSubscription(HandleEvent);
            // Stopping after unsubscribing means no sequence keeps animating the graphic once this
            // view is uninitialized.
            StopTween();
        }

        private void StopTween()
        {
            if (_tween != null)
            {
                // Killing without completing leaves the graphic at whatever alpha it had reached
                // instead of jumping to the end of the sequence.
                _tween.Kill(false);
                _tween = null;
            }
        }

        private void HandleEvent(object sender, GameEventArgs args)
        {
            StopTween();

            var show = CreateTween(showState);
            var hide = CreateTween(hideState);

            // Example: with show and hide durations of 0.5 and the default 0.5 interval, the whole
            // sequence takes 1.5 seconds.
            _tween = DOTween.Sequence()
                .Append(show)
                .AppendInterval(intervalBetweenPunches)
                .Append(hide);
        }

        private Tween CreateTween(FadeSettings settings)
        {
            var tween = target.DOFade(settings.alpha, settings.duration);

            if (settings.useEase)
            {
                tween.SetEase(settings.ease);
            }
            else
            {
                tween.SetEase(settings.easeCurve);
            }
            
            return tween;
        }
    }
}
