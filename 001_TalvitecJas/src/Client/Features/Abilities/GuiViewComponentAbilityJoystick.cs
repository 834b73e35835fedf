/*
 * View side of the ability joystick: after base initialization it subscribes to the model's
 * JoystickInteractable flag and passes each change to the serialized AbilityJoystick's
 * MovementEnabled. It unsubscribes in CustomUninit before the base teardown runs.
 */
using JetBrains.Annotations;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using UnityEngine;

namespace Talvitec.Jas.Client.Features.Abilities
{
    public class GuiViewComponentAbilityJoystick : GuiViewComponentBase<ModelComponentAbilityJoystick>
    {
        /// <summary>
        /// Assigned in the Unity inspector; it must be set before the model flag changes, since the
        /// handler dereferences it.
        /// </summary>
        [SerializeField] private AbilityJoystick abilityJoystick;

        protected override void CustomInit()
        {
            base.CustomInit();
            
            Model.JoystickInteractable.Value.OnValueChanged.AddSubscription(SetInteractable);
        }

        private void SetInteractable(object sender, Core.EventsSystem.GenericEventArg<bool> args) =>
            abilityJoystick.MovementEnabled = args.Value;

        protected override void CustomUninit()
        {
            Model.JoystickInteractable.Value.OnValueChanged.RemoveSubscription(SetInteractable);
            base.CustomUninit();
        }
    }
}
