/*
 * Positions and sizes an on-screen aim frame to follow a target rectangle each frame, and plays
 * show, hide and mode animations on it. CustomInit registers the frame's transform and animator.
 * Setup must supply IAimSettings before UpdateRect or ResetRect run, because speed, lerp and size
 * limits are read from it. UpdateRect moves the frame toward the rectangle's centre at a capped
 * speed and eases its size toward the rectangle's clamped size. ResetRect eases the frame back to
 * anchored zero and to the size recorded on the first UpdateRect. Trigger argument objects are
 * built once and reused for every dispatch.
 */
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Features.Hud;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming;
using UnityEngine;

namespace Talvitec.Jas.Client.UI.Hud
{
    public class GuiControllerAimFrame : GuiControllerShooterBase<ModelsComponentContainer>, IGuiControllerAimFrame
    {
        /// <summary>
        /// The size lerp factor is scaled by 30 * deltaTime, so AimFrameSizeLerp acts as a
        /// per-frame fraction at 30 FPS. For example, lerp 0.1 at deltaTime 1/60 gives 30 * 0.1 /
        /// 60 = 0.05 of the gap per call.
        /// </summary>
        private const float DefaultFPS = 30;
        private static readonly AnimateArgs AnimateArgs = new AnimateArgs(new SpeedProvider(1f));
        
        private readonly GenericPairEventArgs<AnimateArgs, AnimatorArgs> _showTrigger
            = new GenericPairEventArgs<AnimateArgs, AnimatorArgs>(AnimateArgs, new AnimatorArgs("Show"));
        private readonly GenericPairEventArgs<AnimateArgs, AnimatorArgs> _hideTrigger
            = new GenericPairEventArgs<AnimateArgs, AnimatorArgs>(AnimateArgs, new AnimatorArgs("Hide"));
        private readonly GenericPairEventArgs<AnimateArgs, AnimatorArgs> _autoTrigger
            = new GenericPairEventArgs<AnimateArgs, AnimatorArgs>(AnimateArgs, new AnimatorArgs("Auto"));
        private readonly GenericPairEventArgs<AnimateArgs, AnimatorArgs> _manualTrigger
            = new GenericPairEventArgs<AnimateArgs, AnimatorArgs>(AnimateArgs, new AnimatorArgs("Manual"));
    
        private ModelComponentTransform _aimFrameTransform;
        private GuiModelComponentAnimator _animator;
        
        private Vector2 _initialSizeDelta = Vector2.zero;
        private IAimSettings _settings;
        
        private float AimFrameSizeLerp => _settings.AimFrameSizeLerp;
        private float AimFrameMoveSpeed => _settings.AimFrameMoveSpeed;
        private float MinRectSize => _settings.MimAimFrameSize;
        private float MaxRectSize => _settings.MaxAimFrameSize;
        
        /// <summary>
        /// This is null until a target is bound, or when the bound target is not a RectTransform.
        /// Both update methods return early in that case.
        /// </summary>
        private RectTransform AimFrameRectTransform => _aimFrameTransform?.Target?.Value as RectTransform;

        protected override void CustomInit()
        {
            base.CustomInit();
            _aimFrameTransform = ViewModel.RegistryComponent("aimFrameTransform", new ModelComponentTransform());
            _animator = ViewModel.RegistryComponent("aimFrameAnimator", new GuiModelComponentAnimator());
        }

        public void Setup(IAimSettings settings)
        {
            _settings = settings;
        }
        
        public void Show()
        {
            _animator.SetTrigger.Dispatch(this, _showTrigger);
        }

        public void Hide()
        {
            _animator.SetTrigger.Dispatch(this, _hideTrigger);
        }

        public void SetMode(IGuiControllerAimFrame.Mode mode)
        {
            switch (mode)
            {
                case IGuiControllerAimFrame.Mode.Auto: 
                    _animator.SetTrigger.Dispatch(this, _autoTrigger);
                    break;
                case IGuiControllerAimFrame.Mode.Manual: 
                    _animator.SetTrigger.Dispatch(this, _manualTrigger);
                    break;
                default:
                    // Any mode other than Auto and Manual throws.
                    throw new System.ArgumentOutOfRangeException(nameof(mode), mode, null);
            }
        }

        public void UpdateRect(Rect rect, float deltaTime)
        {
            var rectTransform = AimFrameRectTransform;
            if (rectTransform == null) return;
            
            // The first size seen here is kept as the rest size for ResetRect. A zero vector means
            // nothing is recorded yet, so a frame whose size really is zero is read again on each
            // call.
            if (_initialSizeDelta == Vector2.zero)
                _initialSizeDelta = rectTransform.sizeDelta;
            
            // Converts the rectangle's screen centre into the parent's local space. Passing a null
            // camera treats the point as screen space, as for an overlay canvas.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(
                (RectTransform) rectTransform.parent,
                rect.center, null, out var position
            );

            // Dividing the step by lossyScale.x turns the speed into local units. For example,
            // speed 600 at deltaTime 0.02 with scale 2 moves at most 600 * 0.02 / 2 = 6 units.
            var scale = rectTransform.lossyScale;
            
            rectTransform.anchoredPosition = Vector2.MoveTowards(
                rectTransform.anchoredPosition,
                position,
                AimFrameMoveSpeed * deltaTime / scale.x
            );
            
            // Each axis is clamped separately between MinRectSize and MaxRectSize, so the target
            // size stays within the limits even for a tiny or huge rectangle.
            var targetSize = new Vector2(
                Mathf.Clamp(rect.width, MinRectSize, MaxRectSize),
                Mathf.Clamp(rect.height, MinRectSize, MaxRectSize)
            );
            
            rectTransform.sizeDelta = Vector2.Lerp(
                rectTransform.sizeDelta,
                targetSize,
                DefaultFPS * AimFrameSizeLerp * deltaTime
            );
        }

        public void ResetRect(float deltaTime)
        {
            var rectTransform = AimFrameRectTransform;
            // There is nothing to restore until UpdateRect has recorded a rest size.
            if (rectTransform == null || _initialSizeDelta == Vector2.zero) return;

            // The frame moves back toward anchored zero by at most AimFrameMoveSpeed * deltaTime
            // per call.
            rectTransform.anchoredPosition = Vector2.MoveTowards(
                rectTransform.anchoredPosition,
                Vector2.zero,
                AimFrameMoveSpeed * deltaTime
            );
            
            rectTransform.sizeDelta = Vector2.Lerp(
                rectTransform.sizeDelta,
                _initialSizeDelta,
                DefaultFPS * AimFrameSizeLerp * deltaTime
            );
        }
    }
}
