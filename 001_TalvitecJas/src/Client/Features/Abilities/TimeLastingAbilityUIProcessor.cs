/*
 * Drives the button of an ability that stays on for a limited time. The server's AutoDeactivate
 * component marks it active, and its timer fills a background overlay with the share of active
 * time remaining. Once the ability is off, a SimpleCooldown component marks it as reloading and
 * goes through the base SetCooldown for the text and ring. The reload animation and sound play on
 * the first Update after the cooldown ends while the ability is off.
 */
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using UnityEngine;

namespace Talvitec.Jas.Client.Features.Abilities
{
    public class TimeLastingAbilityUIProcessor : BaseAbilityUIProcessor
    {
        private const string UseAbilityState = "useNowState";
        private const string CustomCooldown = "cooldownProgressBackgorund";
        private readonly ModelComponentBool _componentAbilityUse;
        private float _currentCustomCooldown;
        private readonly ModelComponentFloat _customCooldownComponent;
        private bool _wasReloading;

        public TimeLastingAbilityUIProcessor(ClientEntity clientAbility, ISoundService soundService)
            : base(clientAbility, soundService)
        {
            _currentCustomCooldown = -1f;

            _componentAbilityUse = Container.RegistryComponent(UseAbilityState, new ModelComponentBool());
            _customCooldownComponent = Container.RegistryComponent(CustomCooldown, new ModelComponentFloat());

            SetCooldownProgress(1f);
        }

        public override string ViewName => "UI/Battle/WeaponGroup/TimeLastingViewAbility";

        public override void Update(ClientEntity clientAbility, ServerEntity serverAbility)
        {
            bool isActive = serverAbility.hasAutoDeactivate;
            SetAbilityUse(isActive);
            bool isReload = serverAbility.hasSimpleCooldown;
            // Reduces to isActive || !isReload: only an inactive ability waiting on its cooldown
            // shows as not ready.
            StateComponent.Value.Value = (!isActive && !isReload) || isActive;

            if (serverAbility.hasAutoDeactivate)
            {
                AutoDeactivateComponent autoDeactivate = serverAbility.autoDeactivate;
                // Example: 2 seconds left of 8 gives 0.25.
                float progress = Mathf.Clamp01(autoDeactivate.timeTillDeactivation / autoDeactivate.fullTime);
                SetCustomCooldown(progress);
            }

            // A cooldown is displayed only while the ability is not active.
            if (!isActive & isReload)
            {
                SimpleCooldownComponent cooldown = serverAbility.simpleCooldown;
                SetCooldown(cooldown.currentTime, cooldown.fullTime);
            }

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

        private void SetCustomCooldown(float progress)
        {
            // Starts from -1, so the first progress value always writes; later changes of 0.001 or
            // less are skipped.
            if (Mathf.Abs(progress - _currentCustomCooldown) > 0.001f)
            {
                _currentCustomCooldown = progress;
                _customCooldownComponent.Value.Value = progress;
            }
        }
    }
}
