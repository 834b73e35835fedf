/*
 * Drives the button of an ability that stores several charges. Update reads the stack size, charge
 * cooldown and usage delay from the client's MultipleCooldownDescription, and the live timers from
 * the server's MultipleCooldownComponent, where each timeToExpire entry is one charge still
 * recharging. It publishes the available count, the recharge progress of the first entry, a reload
 * state when no charge is left, and a separate delay overlay between uses. A rising charge count
 * dispatches newChargeEvent, whose handler plays the base reload animation and sound.
 */
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using UnityEngine;

namespace Talvitec.Jas.Client.Features.Abilities
{
    public class MultiChargeAbilityUIProcessor : BaseAbilityUIProcessor
    {
        private const string IconReadyState = "iconReadyState";
        private const string CustomCooldown = "cooldownProgressBackgorund";
        private const string ChargesCooldown = "chargesProgress";
        private const string ChargesCountKey = "chargesCount";
        private const string DelayUsagesState = "delayUsagesState";
        private const string NewChargeEvent = "newChargeEvent";
        private readonly ModelComponentFloat _chargesCooldownComponent;
        private readonly ModelComponentText _chargesCountComponent;
        private readonly ModelComponentBool _componentDelayUsagesState;
        private readonly ModelComponentBool _componentIconReadyState;
        private readonly ModelComponentFloat _customCooldownComponent;
        private readonly ModelComponentEvent<GameEventArgs> _newChargeEvent;
        private float _currentCustomCooldown;
        /// <summary>
        /// -1 marks that no count is known yet, so the first assignment does not count as a new
        /// charge.
        /// </summary>
        private int _currentChargesCount = -1;

        public MultiChargeAbilityUIProcessor(ClientEntity clientAbility, ISoundService soundService)
            : base(clientAbility, soundService)
        {
            _currentCustomCooldown = -1f;

            _componentIconReadyState = Container.RegistryComponent(IconReadyState, new ModelComponentBool());
            _componentDelayUsagesState = Container.RegistryComponent(DelayUsagesState, new ModelComponentBool());
            _customCooldownComponent = Container.RegistryComponent(CustomCooldown, new ModelComponentFloat());
            _chargesCountComponent = Container.RegistryComponent(ChargesCountKey, new ModelComponentText());
            _chargesCooldownComponent = Container.RegistryComponent(ChargesCooldown, new ModelComponentFloat());
            _newChargeEvent = Container.RegistryComponent(NewChargeEvent, new ModelComponentEvent<GameEventArgs>());

            SetCooldownProgress(1f);
            _newChargeEvent.OnEvent.AddSubscription(OnNewCharge);
        }


        public override string ViewName => "UI/Battle/WeaponGroup/MultiChargeViewAbility";

        private int ChargesCount
        {
            get => _currentChargesCount;
            set
            {
                // Fires only on a real increase from a known count: going from 1 to 2 dispatches,
                // while the first assignment from -1 to 3 does not.
                if (value > _currentChargesCount && _currentChargesCount >= 0)
                    _newChargeEvent.OnEvent.Dispatch(this, GameEventArgs.Empty);
                if (_currentChargesCount != value)
                {
                    _currentChargesCount = value;
                    _chargesCountComponent.Text.Value = value.ToString();
                }
            }
        }

        public override void Update(ClientEntity clientAbility, ServerEntity serverAbility)
        {
            // The cast assumes the ability's cooldown description is a
            // MultipleCooldownDescription.
            var description = (MultipleCooldownDescription)clientAbility.cooldownDescription.value;
            int chargesCount = description.StackSize;
            float chargesProgress = 1f;
            float customProgress = 0;
            float cooldownTime = 0;

            if (serverAbility.hasMultipleCooldown)
            {
                MultipleCooldownComponent cooldownComponent = serverAbility.multipleCooldown;
                customProgress = cooldownComponent.delay;
                if (cooldownComponent.timeToExpire.Count > 0)
                {
                    cooldownTime = cooldownComponent.timeToExpire[0];
                    chargesProgress = 1f - Mathf.Clamp01(cooldownTime / description.CooldownTime);
                }

                // Example: a stack size of 3 and timers [4.2, 8] with a cooldown time of 10 leave
                // 1 charge and a recharge progress of 1 - 0.42 = 0.58.
                chargesCount -= cooldownComponent.timeToExpire.Count;
            }

            ChargesCount = chargesCount;
            _chargesCooldownComponent.Value.Value = chargesProgress;

            bool isReload = ChargesCount == 0;
            // StateComponent is written directly here instead of through SetState, so this method
            // does not trigger the base joystick update.
            StateComponent.Value.Value = !isReload;
            // While reloading, the main ring shows the first charge's progress and the text shows
            // its remaining whole seconds, rounded up; otherwise the ring stays full.
            SetCooldownProgress(isReload ? chargesProgress : 1f);
            if (isReload)
                CooldownTimeComponent.Text.Value = $"{Mathf.CeilToInt(cooldownTime)}";

            var isCustomCooldown = customProgress > 0;
            _componentIconReadyState.Value.Value = ChargesCount > 0 && !isCustomCooldown;
            bool showDelayState = !isReload && customProgress > 0;
            _componentDelayUsagesState.Value.Value = showDelayState;

            if (showDelayState)
            {
                // Example: a remaining delay of 0.5 with a Delay of 2 gives 1 - 0.25 = 0.75.
                float progress = 1.0f - Mathf.Clamp01(customProgress / description.Delay);
                SetCustomCooldown(progress);
            }
            else
            {
                SetCustomCooldown(0);
            }
        }

        private void SetCustomCooldown(float progress)
        {
            // _currentCustomCooldown starts at -1, so the first call always writes; later calls
            // skip changes of 0.001 or less.
            if (Mathf.Abs(progress - _currentCustomCooldown) > 0.001f)
            {
                _currentCustomCooldown = progress;
                _customCooldownComponent.Value.Value = progress;
            }
        }

        private void OnNewCharge(object sender, GameEventArgs args) => OnAbilityReloaded();

        public override void Remove()
        {
            _newChargeEvent.OnEvent.RemoveSubscription(OnNewCharge);
            base.Remove();
        }

        /// <summary>
        /// Reports reloading only when no charges remain, so the joystick stays interactable while
        /// any charge is left.
        /// </summary>
        protected override void UpdateJoystickState(bool isReload) => 
            base.UpdateJoystickState(isReload && ChargesCount == 0);
    }
}
