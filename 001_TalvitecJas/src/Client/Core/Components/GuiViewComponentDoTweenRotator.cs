/*
 * Spins a target while the boolean model value, after inversion, is true, and stops on false and
 * on Uninit. RotatorSettings chooses between endless incremental loops and a single pass.
 */
using DG.Tweening;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    [System.Serializable]
    public class RotatorSettings
    {
        public bool isInfinite = true;
        public Vector3 rotation = Vector3.zero;
        public float duration = 1;
        public bool useEase = true;
        public Ease ease = Ease.Linear;
    }
    
    public class GuiViewComponentDoTweenRotator : GuiViewComponentBoolBase
    {
        [SerializeField] private Transform target;
        [SerializeField] private RotatorSettings settings;
        
        private Tween _tween;

        protected override void CustomUninit()
        {
            base.CustomUninit();
            StopTween();
        }

        private void StopTween()
        {
            _tween?.Kill();
            _tween = null;
        }


        protected override void SetValue(bool value)
        {
            // False kills the tween and leaves the target at whatever rotation it reached.
            if (!value)
            {
                StopTween();
                return;
            }

            // In DOTween, -1 loops means infinite. Example: rotation (0,0,360) with duration 1 and
            // isInfinite adds 360° every second; without isInfinite it makes one pass and stops.
            var loop = settings.isInfinite ? -1 : 1;
            var loopType = settings.isInfinite
                ? LoopType.Incremental
                : LoopType.Restart;
            // FastBeyond360 rotates by the full given amount instead of taking the shortest path,
            // so 360 makes a whole turn.
            _tween = target.DORotate(settings.rotation, settings.duration, RotateMode.FastBeyond360)
                .SetLoops(loop, loopType);
            if (settings.useEase)
            {
                _tween.SetEase(settings.ease);
            }
        }
    }
}
