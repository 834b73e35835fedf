/*
 * Turns screen touches into a camera-rotation input for mobile play and exposes the joystick value
 * bound through the view model. Each Execute call clears RotationTouched, then passes every
 * current touch to HandleLogicRotate, where one finger at a time owns rotation: the first touch
 * that begins outside the joystick's interactive area. While that finger moves, RotationInput
 * holds its frame delta as a fraction of the screen size. When it lifts, ownership and
 * RotationInput are reset. CustomInit must run first, since it registers the joystick component
 * the zone check reads.
 */
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.UI.GuiSystem;
using UnityEngine;

namespace Talvitec.Jas.Client.UI.MobileInputScreen
{
    public class GuiControllerMobileInputScreen : GuiControllerShooterBase<ModelsComponentContainer>
    {
        private ModelComponentJoystick _joystickInput;
        private ModelComponentBool _isVisible;
        private ModelComponentBool _joystickPreviewAnimation;
        
        private readonly Vector3[] _prevRotatePosition = new Vector3[3];
        /// <summary>
        /// -1 means no finger owns rotation; otherwise it holds the owning touch's fingerId, so
        /// other fingers are ignored until that touch ends.
        /// </summary>
        private int _activeRotateTouchNumber = -1;
        private readonly List<Touch> _touches = new List<Touch>();
        
        public Vector2 RotationInput { get; set; }
        public bool RotationTouched { get; set; }
        public Vector2 JoystickInput => _joystickInput.Value.Value;

        protected override void CustomInit()
        {
            base.CustomInit();

            _joystickInput = ViewModel.RegistryComponent<ModelComponentJoystick>("joystick", new ModelComponentJoystick());
            _joystickPreviewAnimation = ViewModel.RegistryComponent<ModelComponentBool>("stickPreviewAnimation", new ModelComponentBool());
            _isVisible = ViewModel.RegistryComponent<ModelComponentBool>("isVisible", new ModelComponentBool());
            
            _isVisible.Value.Value = true;
            
            for (int i = 0; i < _prevRotatePosition.Length; i++)
            {
                _prevRotatePosition[i] = Input.mousePosition;
            }
        }

        public void Execute() 
        {
            MobileLogic();
        }

        public void CleanUp()
        {
            // Resets only RotationInput; finger ownership is kept.
            RotationInput = Vector2.zero;
        }

        public void ShowJoystickPreviewAnimation(bool isEnabled)
        {
            _joystickPreviewAnimation.Value.Value = isEnabled;
        }

        public void SetVisible(bool isVisible)
        {
            _isVisible.Value.Value = isVisible;
        }
        
        private Touch[] GetTouches()
        {
            return Input.touches;
        }
        
        private void MobileLogic()
        {
            // Cleared each call so it reports only touches seen now; each touch's result is ORed
            // in.
            RotationTouched = false;
            foreach (var t in GetTouches())
            {
                HandleTouch(t);
            }
        }

        private bool InRotateZone(Vector3 position)
        {
            // With no joystick area bound, no touch can start rotation.
            if (_joystickInput.InteractiveArea.Value == null)
            {
                return false;
            }

            return !RectTransformUtility.RectangleContainsScreenPoint(
                _joystickInput.InteractiveArea.Value,
                position);
        }

        private void HandleLogicRotate(Touch touch)
        {
            bool rotateTouched = false;
            switch (touch.phase)
            {
                case TouchPhase.Began:
                    
                    // Claims ownership only when no finger holds it, so a second finger cannot
                    // take over rotation.
                    if (_activeRotateTouchNumber == -1 && InRotateZone(touch.position))
                    {
                        _activeRotateTouchNumber = touch.fingerId;
                    }
                    
                    break;

                case TouchPhase.Moved:
                case TouchPhase.Stationary:
                    // A stationary owning touch still counts; its deltaPosition is zero, so
                    // RotationInput becomes zero for that frame.
                    if (touch.fingerId == _activeRotateTouchNumber && _activeRotateTouchNumber != -1)
                    {
                        rotateTouched = true;
                    }
                    
                    break;

                case TouchPhase.Ended:
                case TouchPhase.Canceled:
                    if (touch.fingerId == _activeRotateTouchNumber && _activeRotateTouchNumber != -1)
                    {
                        _activeRotateTouchNumber = -1;
                        RotationInput = Vector2.zero;
                    }
                    break;
            }

            RotationTouched |= rotateTouched;

            if (!rotateTouched)
            {
                return;
            }

            // Normalised by screen size: a 54-pixel horizontal move on a 1080-pixel-wide screen
            // gives 0.05.
            float deltaPositionX = touch.deltaPosition.x / Screen.width;
            float deltaPositionY = touch.deltaPosition.y / Screen.height;

            RotationInput = new Vector2(deltaPositionX, deltaPositionY);
        }

        private void HandleTouch(Touch touch)
        {
            HandleLogicRotate(touch);
        }
    }
}
