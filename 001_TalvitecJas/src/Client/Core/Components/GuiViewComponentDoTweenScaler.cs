/*
 * Tweens a target's scale to the showState or hideState settings when the boolean model value,
 * after inversion, changes. Each call kills the previous tween, so the new one starts from the
 * current scale.
 */
using DG.Tweening;
using Talvitec.Jas.Client.Extensions;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    [System.Serializable]
    public class ScalerSettings
    {
        public AnimationCurve easeCurve;
        public Ease ease;
        public Vector3 scale = Vector3.one;
        public float duration = 0.5f;
        public bool useEase = true;
    }
    
    public class GuiViewComponentDoTweenScaler : GuiViewComponentBoolBase
    {
        [SerializeField] private Transform target;
        [SerializeField] private ScalerSettings showState;
        [SerializeField] private ScalerSettings hideState;

        private Tween _tween;

        protected override void CustomUninit()
        {
            base.CustomUninit();
            StopTween();
        }

        private void StopTween()
        {
            if(_tween != null)
            {
                _tween.Kill();
                _tween = null;
            }
        }

        protected override void SetValue(bool value)
        {
            StopTween();

            var selectedState = value ? showState : hideState;
            _tween = target.DOScale(selectedState.scale, selectedState.duration);
            // With useEase the preset Ease enum is used; otherwise the custom easeCurve shapes the
            // tween.
            if(selectedState.useEase)
            {
                _tween.SetEase(selectedState.ease);
                return;
            }
            _tween.SetEase(selectedState.easeCurve);
        }
    }
}
