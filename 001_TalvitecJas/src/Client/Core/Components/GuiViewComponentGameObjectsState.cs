/*
 * Shows one set of GameObjects and hides another according to a bool model value. True activates
 * whenActive and deactivates whenDisabled, and false does the reverse. The value is applied at
 * init and on each change until uninit.
 */
using Talvitec.Jas.Client.Core.EventsSystem;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public sealed class GuiViewComponentGameObjectsState : GuiViewComponentBase<ModelComponentBool>
    {
        [SerializeField]
        private GameObject[] whenActive;

        [SerializeField]
        private GameObject[] whenDisabled;

        protected override void CustomInit()
        {
            base.CustomInit();
            Model.Value.OnValueChanged.AddSubscription(HandleChangeValue);
            SetValue(Model.Value.Value);
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            Model.Value.OnValueChanged.RemoveSubscription(HandleChangeValue);
        }

        private void HandleChangeValue(object sender, GenericEventArg<bool> args)
        {
            SetValue(args.Value);
        }

        private void SetValue(bool value)
        {
            foreach (var obj in whenActive)
            {
                // Null entries in either array are skipped, so empty slots in the inspector are
                // allowed.
                if (obj != null)
                {
                    obj.SetActive(value);
                }
            }

            foreach (var obj in whenDisabled)
            {
                if (obj != null)
                {
                    obj.SetActive(!value);
                }
            }
        }
    }
}
