/*
 * Builds server transport mode ability entities when a root entity spawns. It finds the meta
 * entities nested under the root's meta id that carry TransportModeAbility data. For each one it
 * creates a child ability entity and copies the essential ability data and the transport mode
 * settings onto it. It also attaches the server activation restriction and private replication for
 * the settings and the cooldown description.
 */
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.Utils;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.TransportMode
{
    public class ServerTransportModeInitAbilitySystem : ISpawnChildrenSystem
    {
        private readonly IEntityIdentityFactory _idFactory;
        private readonly Contexts _contexts;

        public ServerTransportModeInitAbilitySystem(
            Contexts contexts,
            IEntityIdentityFactory idFactory)
        {
            _contexts = contexts;
            _idFactory = idFactory;
        }

        public void Execute(ServerEntity root)
        {
            // The root's meta reference is the parent id under which
            // ClientTransportModeLoadMetaSystem registered the nested ability meta entities.
            var metaId = root.metaRef.value;

            var nestedMetaEntities = _contexts.meta.GetEntitiesWithMetaParentId(metaId);
            if (nestedMetaEntities.Count == 0)
            {
                return;
            }

            foreach (var nestedMetaEntity in nestedMetaEntities)
            {
                // Nested meta entities of other ability kinds are skipped; each matching one
                // yields a separate ability entity.
                if (nestedMetaEntity.hasTransportModeAbility)
                {
                    CreateAbility(root, nestedMetaEntity);
                }
            }
        }
        
        private void CreateAbility(ServerEntity abilityParent, MetaEntity abilityBlueprint)
        {
            // The new entity is created as a child of the root, which makes parent.Value point at
            // the character; the activation system relies on that for the damage factor.
            var ability = _contexts.server.CreateWithParent(_idFactory, abilityParent);

            abilityBlueprint.CopyAbilityEssentialsTo(ability);
            
            abilityBlueprint.transportModeAbility.CopyTo(ability);
            // Deactivation leaves the cooldown as it is rather than resetting it.
            ability.isDisableResetCooldownOnDeactivation = true;
            // The activation restriction refuses a new activation while this ability is already
            // active.
            ability.AddActivationRestriction(TransportModeServerActivationRestriction.Instance);
            // Both components are replicated privately, so they are presumably sent only to the
            // owning player rather than to every client.
            ability.AddReplication<TransportModeAbilityComponent>(ReplicationKind.Private);
            ability.AddReplication<CooldownDescriptionComponent>(ReplicationKind.Private);
        }
    }
}
