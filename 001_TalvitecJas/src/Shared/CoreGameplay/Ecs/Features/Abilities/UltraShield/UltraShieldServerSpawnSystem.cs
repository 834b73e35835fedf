/*
 * Creates the server-side ultra shield ability under each spawned root. It reads the root's meta
 * reference, scans the meta children of that root and builds a server child entity for each child
 * that carries UltraShieldAbility. Each new entity receives the common ability data, the shield
 * component, the activation restriction, manual cooldown and replication.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.UltraShield
{
    public class UltraShieldServerSpawnSystem : ISpawnChildrenSystem
    {
        private readonly IEntityIdentityFactory _idFactory;
        private readonly Contexts _contexts;

        public UltraShieldServerSpawnSystem(Contexts contexts, IEntityIdentityFactory idFactory)
        {
            _contexts = contexts;
            _idFactory = idFactory;
        }

        public void Execute(ServerEntity root)
        {
            var metaId = root.metaRef.value;
            var abilities = _contexts.meta.GetEntitiesWithMetaParentId(metaId);
            // Roots with no meta children are left without abilities.
            if (abilities.Count == 0)
            {
                return;
            }

            foreach (var ability in abilities)
            {
                if (ability.hasUltraShieldAbility)
                {
                    CreateUltraShieldAbility(root, ability);
                }
            }
        }

        private void CreateUltraShieldAbility(ServerEntity abilityParent,
            MetaEntity abilityBlueprint)
        {
            // The entity is created as a child of the root through the identity factory, so the
            // activate and deactivate systems can find the root through its parent.
            var ultraShieldAbilityEntity = _contexts.server.CreateWithParent(_idFactory, abilityParent);
            
            abilityBlueprint.CopyAbilityEssentialsTo(ultraShieldAbilityEntity);
            
            var ultraShieldAbilityComponent = abilityBlueprint.ultraShieldAbility;
            ultraShieldAbilityComponent.CopyTo(ultraShieldAbilityEntity);
            ultraShieldAbilityEntity.AddActivationRestriction(UltraShieldServerActivationRestriction.Instance);
            ultraShieldAbilityEntity.isManualCooldown = true;
            // The cooldown length comes from the blueprint's component value, for example 10 with
            // the inspector default.
            ultraShieldAbilityEntity.AddCooldownDescription(new SimpleCooldownDescription(ultraShieldAbilityComponent.cooldown.value));
            // Replicating UltraShieldAbilityComponent lets clients read duration and cooldown.
            // UltraShieldClientSpawnSystem copies it onto the client entity.
            ultraShieldAbilityEntity.AddReplication<UltraShieldAbilityComponent>();
        }
    }
}
