/*
 * Base for the per-ability button processors. The constructor builds a ModelsComponentContainer,
 * registers the view name first, then registers the shared cooldown, icon, state, button and
 * animation components by string key, and subscribes to the button flag. Subclasses implement
 * Update, which receives the ability's client and server entities, and drive the view through
 * SetCooldown, SetCooldownProgress and SetState. Button changes build up a pending input that
 * ConsumeAbilityInputEvent hands out once and clears. InitAbilityJoystick must run before
 * SetState, because its joystick update uses the model that InitAbilityJoystick creates; Remove
 * drops the button subscription.
 */
using JetBrains.Annotations;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Client.Events;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using UnityEngine;

namespace Talvitec.Jas.Client.Features.Abilities
{
    public abstract class BaseAbilityUIProcessor : IAbilityUIProcessor, IEntityWithComponentContainer
    {
        private readonly ISoundService _soundService;
        /// <summary>
        /// Starts at -1 so that on the first SetCooldown call any non-negative time differs by more
        /// than the 0.001 threshold, and the values are always written.
        /// </summary>
        private float _currentCooldown = -1;
        private readonly ModelComponentEvent<GameEventArgs> _animation;

        private AbilityInputEvent _unconsumedAbilityInput;
        private ModelComponentAbilityJoystick _abilityJoystick;

        protected BaseAbilityUIProcessor(ClientEntity clientAbility, ISoundService soundService)
        {
            _soundService = soundService;
            Container = new ModelsComponentContainer();
            // SetupView runs inside the base constructor and reads the abstract ViewName, so an
            // override must not depend on fields that a subclass constructor sets.
            SetupView();

            CooldownTimeComponent = Container.RegistryComponent("cooldownTime", new ModelComponentText());

            ModelComponentImage icon = Container.RegistryComponent("icon", new ModelComponentImage());
            CooldownProgressComponent = Container.RegistryComponent("cooldownProgress", new ModelComponentFloat());
            StateComponent = Container.RegistryComponent("state", new ModelComponentBool());
            InputComponent = Container.RegistryComponent("button", new ModelComponentBool());
            _animation = Container.Registry<ModelComponentEvent<GameEventArgs>>("animation");

            icon.Img.Value = clientAbility.abilityDescription.Value.BattleHutIcon;
            CooldownProgressComponent.Value.Value = 0;


            InputComponent.Value.OnValueChanged.AddSubscription(OnButtonStateChanged);
        }

        public void InitAbilityJoystick(ModelComponentBool abilityGuidelineEnabled)
        {
            _abilityJoystick =
                Container.RegistryComponent<ModelComponentAbilityJoystick>("abilityJoystick",
                    new ModelComponentAbilityJoystick());
            _abilityJoystick.Init(abilityGuidelineEnabled, Container);
        }

        public void OnAbilityReloaded()
        {
            _animation.OnEvent.Dispatch(this, null);
            _soundService.SendUISoundEvent(UISoundEventTypes.AbilityCooldownEnd);
        }

        /// <summary>
        /// A true button value records Down and false records Up, merged into the pending input
        /// until ConsumeAbilityInputEvent takes it.
        /// </summary>
        private void OnButtonStateChanged(object sender, Core.EventsSystem.GenericEventArg<bool> args) =>
            _unconsumedAbilityInput = _unconsumedAbilityInput.Merge(args.Value ? AbilityInputEvent.Down : AbilityInputEvent.Up);

        protected ModelComponentText CooldownTimeComponent { get; }
        protected ModelComponentBool StateComponent { get; }
        ModelComponentBool InputComponent { get; }
        ModelComponentFloat CooldownProgressComponent { get; }

        public AbilityInputEvent ConsumeAbilityInputEvent()
        {
            // Returns the pending input and resets it to None, so each recorded input is reported
            // to only one caller.
            AbilityInputEvent tempEvent = _unconsumedAbilityInput;
            _unconsumedAbilityInput = AbilityInputEvent.None;

            return tempEvent;
        }

        public abstract string ViewName { get; }
        public abstract void Update(ClientEntity clientAbility, ServerEntity serverAbility);

        public virtual void Remove()
        {
            InputComponent.Value.OnValueChanged.RemoveSubscription(OnButtonStateChanged);
        }

        public ModelsComponentContainer Container { get; }

        protected void SetCooldown(float cooldownTime,
                                   float maxCooldown)
        {
            // Skips changes of 0.001 or less. Example: a time of 2.3 out of 10 gives progress 1 -
            // 0.23 = 0.77 and the text "3", since the remaining time is rounded up.
            if (Mathf.Abs(cooldownTime - _currentCooldown) > 0.001f)
            {
                _currentCooldown = cooldownTime;
                float progress = 1.0f - Mathf.Clamp01(cooldownTime / maxCooldown);
                CooldownTimeComponent.Text.Value = $"{Mathf.CeilToInt(cooldownTime)}";
                CooldownProgressComponent.Value.Value = progress;
            }
        }

        protected void SetCooldownProgress(float progress)
        {
            CooldownProgressComponent.Value.Value = progress;
        }


        /// <summary>
        /// UI state
        /// </summary>
        protected void SetState(bool isReload)
        {
            // StateComponent holds true when the ability is ready. It is written, and the progress
            // reset to 1, only when it disagrees with the requested state; the joystick is updated
            // on every call.
            if (StateComponent.Value.Value == isReload)
            {
                StateComponent.Value.Value = !isReload;
                SetCooldownProgress(1f);
            }

            UpdateJoystickState(isReload);
        }

        protected virtual void UpdateJoystickState(bool isReload)
        {
            _abilityJoystick.SetInteractable(!isReload);
        }

        private void SetupView()
        {
            ModelComponentText viewDescription = new ModelComponentText { Text = { Value = ViewName } };
            Container.RegistryComponent("viewDescription", viewDescription);
        }
    }
}
