/*
 * Initializes server swarm abilities from their client blueprints. The base class is given a
 * filter, so only abilities with a swarm component are handled. InitAbility copies the blueprint's
 * settings and marks the settings, blocked and shoot-delay components for public replication. The
 * client behaviour and the shoot process read these components from the server context.
 */
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm
{
    public class SwarmServerCreateSystem : InitCharacterAbilityBase
    {
        public SwarmServerCreateSystem(Contexts contexts, JasGameConfig gameConfig, IEntityIdentityFactory entityIdentityFactory)
            : base(contexts, gameConfig, entityIdentityFactory, ability => ability.hasSwarmAbility)
        {
        }

        protected override void InitAbility(Contexts contexts, ServerEntity character, ServerEntity ability, ClientEntity blueprint)
        {
            blueprint.swarmAbility.CopyTo(ability);
            ability.AddReplication<SwarmAbilityComponent>(ReplicationKind.Public);
            ability.AddReplication<SwarmAbilityBlockedComponent>(ReplicationKind.Public);
            ability.AddReplication<SwarmShootDelayComponent>(ReplicationKind.Public);
        }
    }
}
