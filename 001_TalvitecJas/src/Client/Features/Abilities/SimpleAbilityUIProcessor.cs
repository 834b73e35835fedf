/*
 * Treats the presence of a SimpleCooldown component on the server entity as reloading. Each Update
 * sets the base state and shows the cooldown while it lasts. On the first Update after the
 * component disappears, it plays the reload animation and sound, using the stored state from the
 * previous Update to detect that change.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;

namespace Talvitec.Jas.Client.Features.Abilities
{
    public class SimpleAbilityUIProcessor : BaseAbilityUIProcessor
    {
        public SimpleAbilityUIProcessor(ClientEntity clientAbility, ISoundService soundService) : base(clientAbility, soundService)
        {
        }
        public override string ViewName => "UI/Battle/WeaponGroup/SimpleViewAbility";
        private bool _wasReload;
        public override void Update(ClientEntity clientAbility, ServerEntity serverAbility)
        {
            bool isReload = serverAbility.hasSimpleCooldown;
            SetState(isReload);
            if (isReload)
            {
                SimpleCooldownComponent cooldown = serverAbility.simpleCooldown;
                SetCooldown(cooldown.currentTime, cooldown.fullTime);
            }

            if (_wasReload && !isReload)
            {
                OnAbilityReloaded();
            }

            _wasReload = isReload;
        }
    }
}
