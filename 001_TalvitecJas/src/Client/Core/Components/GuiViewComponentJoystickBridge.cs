/*
 * Declares a joystick model holding a stick direction, a touch area and visibility, plus a view
 * that fills it every frame from an on-screen Joystick. CustomInit publishes the interactive area
 * once and starts a per-frame loop through the factory. The loop copies the joystick axes and the
 * stick object's own active flag into the model. CustomUninit stops the loop and sends the
 * joystick a pointer-up with null event data.
 */
using System.Collections;
using Talvitec.Jas.Client.Core.CoroutineSystem;
using Talvitec.Jas.Client.Core.ExtendedTypes;
using Talvitec.Jas.Client.UI.GuiSystem;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public class ModelComponentJoystick : ModelComponentBase
    {
        public NotifierProperty<Vector2> Value { get; } = new NotifierProperty<Vector2>();
        public NotifierProperty<RectTransform> InteractiveArea { get; } = new NotifierProperty<RectTransform>();
        public NotifierProperty<bool> IsJoystickVisible { get; } = new NotifierProperty<bool>();
    }

    public class GuiViewComponentJoystickBridge : GuiViewComponentBase<ModelComponentJoystick>
    {
        [SerializeField]
        private Joystick joystick;
        
        [SerializeField]
        private ViewFactoryForComponents factory;

        [SerializeField]
        private RectTransform interactiveArea;
        
        [SerializeField]
        private GameObject stick;
        
        private ICoroutineProcessor _process;

        protected override void CustomInit()
        {
            base.CustomInit();
            _process = factory.RegisterIEnumerateProcessor(Process());
            Model.InteractiveArea.Value = interactiveArea;
        }

        private IEnumerator Process()
        {
            while (true)
            {
                Model.Value.Value = new Vector2(joystick.Horizontal, joystick.Vertical);
                // activeSelf reads the stick's own flag and ignores whether its parents are
                // active.
                Model.IsJoystickVisible.Value = stick.activeSelf;
                yield return null;
            }
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            if (_process != null)
            {
                _process.Stop();
                _process = null;
            }
            // Simulates letting go of the stick when the view is torn down.
            joystick.OnPointerUp(null);
        }
    }
}
