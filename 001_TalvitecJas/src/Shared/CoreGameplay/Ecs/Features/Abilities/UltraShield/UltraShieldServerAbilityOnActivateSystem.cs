/*
 * On the server, turns on the ultra shield when it activates. For each ability activated this
 * frame, it schedules automatic deactivation after the configured duration and makes the parent
 * entity invulnerable.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Rpc;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.UltraShield
{
    public class UltraShieldServerAbilityOnActivateSystem : IExecuteSystem
    {
        private readonly Contexts _contexts;
        private readonly IGroup<ServerEntity> _activatedAbilities;

        public UltraShieldServerAbilityOnActivateSystem(Contexts contexts)
        {
            _contexts = contexts;
            _activatedAbilities = contexts.server.GetGroup(ServerMatcher.AllOf(ServerMatcher.UltraShieldAbility,
                ServerMatcher.ActivatedInThisFrame));
        }

        public void Execute()
        {
            if(_activatedAbilities.count == 0)
            {
                return;
            }

            foreach (var ability in _activatedAbilities)
            {
                var duration = ability.ultraShieldAbility.duration.value;
                // Both arguments are the duration. With the default 5, this is
                // AddAutoDeactivate(5, 5).
                ability.AddAutoDeactivate(duration, duration);
                // The parent identity is looked up in the server context, and the entity found is
                // made invulnerable until the deactivate system clears the flag.
                var block = _contexts.server.GetEntityWithEntityIdentity(ability.parent.Value);
                block.isInvulnerable = true;
            }
        }
    }
}
