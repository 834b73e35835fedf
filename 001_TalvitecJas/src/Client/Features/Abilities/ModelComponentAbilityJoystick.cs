/*
 * Joystick model for an ability button: holds the interactable flag that the view binds to. Once
 * Init runs, it copies every change of the ability guideline flag into a "joystickVisible" bool
 * registered in the given container.
 */
using JetBrains.Annotations;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using UnityEngine;

namespace Talvitec.Jas.Client.Features.Abilities
{
    public class ModelComponentAbilityJoystick : ModelComponentBase
    {
        private ModelComponentBool _joystickVisible;
        public readonly ModelComponentBool JoystickInteractable = new ModelComponentBool();

        /// <summary>
        /// Relies on Init having created _joystickVisible before the guideline flag changes.
        /// </summary>
        private void OnGuidelineStateChange(object sender, Core.EventsSystem.GenericEventArg<bool> args) =>
            _joystickVisible.Value.Value = args.Value;

        public void SetInteractable(bool isInteractable) => JoystickInteractable.Value.Value = isInteractable;

        public void Init(ModelComponentBool abilityGuidelineEnabled, ModelsComponentContainer container)
        {
            abilityGuidelineEnabled.Value.OnValueChanged.AddSubscription(OnGuidelineStateChange);
            _joystickVisible = container.RegistryComponent("joystickVisible", new ModelComponentBool());
        }
    }
}
