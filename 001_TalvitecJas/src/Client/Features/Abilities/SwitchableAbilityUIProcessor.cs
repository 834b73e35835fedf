/*
 * Drives the button of an ability that is toggled on and off. Update takes the active flag and
 * health from the server entity and marks the button unusable when health is 0. While a
 * SimpleCooldown is present, it fills a background overlay with the share of cooldown remaining,
 * using the description's enable or disable cooldown according to the current active flag. The
 * reload animation and sound play when a cooldown ends while the ability is off.
 */
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using UnityEngine;

namespace Talvitec.Jas.Client.Features.Abilities
{
    public class SwitchableAbilityUIProcessor : BaseAbilityUIProcessor
    {
        private const string UseAbilityState = "useNowState";
        private const string CustomCooldown = "cooldownProgressBackgorund";
        private const string ActivationImpossibleState = "activationImpossibleState";
        private readonly ModelComponentBool _activationImpossibleState;
        private readonly ModelComponentBool _componentAbilityUse;
        private float _currentCustomCooldown;
        private readonly ModelComponentFloat _customCooldownComponent;
        private bool _wasReloading;

        public SwitchableAbilityUIProcessor(ClientEntity clientAbility, ISoundService soundService)
            : base(clientAbility, soundService)
        {
            _currentCustomCooldown = -1f;

            _componentAbilityUse = Container.RegistryComponent(UseAbilityState, new ModelComponentBool());
            _customCooldownComponent = Container.RegistryComponent(CustomCooldown, new ModelComponentFloat());
            _activationImpossibleState = Container.RegistryComponent(ActivationImpossibleState, new ModelComponentBool());

            SetCooldownProgress(1f);
        }

        public override string ViewName => "UI/Battle/WeaponGroup/SwitchableViewAbility";

        public override void Update(ClientEntity clientAbility, ServerEntity serverAbility)
        {
            bool isActive = serverAbility.isActive;
            bool isDead = serverAbility.health.value == 0;
            // A dead ability empties the main ring; otherwise the ring stays full.
            SetCooldownProgress(isDead ? 0f : 1f);
            SetAbilityUse(isActive);
            bool isReload = serverAbility.hasSimpleCooldown;
            // Reduces to (isActive || !isReload) && !isDead: an inactive ability waiting on its
            // cooldown, or a dead one, shows as not ready.
            StateComponent.Value.Value = ((!isActive && !isReload) || isActive) && !isDead;

            _activationImpossibleState.Value.Value = isDead;

            if (isReload)
            {
                // The cast assumes a ToggleCooldownDescription.
                var description = (ToggleCooldownDescription)clientAbility.cooldownDescription.value;
                float maxCooldown = isActive ? description.CooldownTimeOnEnable : description.CooldownTimeOnDisable;
                SetCustomCooldown( serverAbility.simpleCooldown.currentTime, maxCooldown);
            }
            else
            {
                _customCooldownComponent.Value.Value = 0;
            }

            // Compared with the reload flag from the previous Update, so it fires once per
            // finished cooldown.
            if (_wasReloading && !isReload && !isActive)
            {
                OnAbilityReloaded();
            }

            _wasReloading = isReload;
        }
        private void SetAbilityUse(bool abilityUse)
        {
            _componentAbilityUse.Value.Value = abilityUse;
        }


        private void SetCustomCooldown(float cooldownTime,
                                       float maxCooldown)
        {
            if (Mathf.Abs(cooldownTime - _currentCustomCooldown) > 0.001f)
            {
                _currentCustomCooldown = cooldownTime;
                // Shows the fraction remaining, not the fraction elapsed: 3 of 12 seconds gives
                // 0.25. The 0.001 check compares raw times, not this ratio.
                _customCooldownComponent.Value.Value = Mathf.Clamp01(cooldownTime / maxCooldown);
            }
        }
    }
}
