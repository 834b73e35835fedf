/*
 * On the server, ends the ultra shield when it deactivates. It clears the parent's invulnerability
 * and puts the ability on cooldown.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.UltraShield
{
    public class UltraShieldServerAbilityOnDeactivateSystem : IExecuteSystem
    {
        private readonly Contexts _contexts;
        private readonly IGroup<ServerEntity> _deactivatedAbilities;

        public UltraShieldServerAbilityOnDeactivateSystem(Contexts contexts)
        {
            _contexts = contexts;
            _deactivatedAbilities = contexts.server.GetGroup(ServerMatcher.AllOf(ServerMatcher.UltraShieldAbility,
                ServerMatcher.DeactivatedInThisFrame));
        }

        public void Execute()
        {
            if(_deactivatedAbilities.count == 0)
            {
                return;
            }

            foreach (var ability in _deactivatedAbilities)
            {
                var block = _contexts.server.GetEntityWithEntityIdentity(ability.parent.Value);
                block.isInvulnerable = false;
                // The cooldown is started here, when the shield ends. The spawn system marks these
                // entities isManualCooldown with a SimpleCooldownDescription built from the
                // component's cooldown.
                Cooldown.PutOnCooldown(ability);
            }
        }
    }
}
