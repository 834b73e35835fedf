/*
 * Server-side logic for the Hank ability. Init registers five systems. The first copies the
 * blueprint's HankAbility settings onto each character's ability entity, with a restriction,
 * manual cooldown and replication. On activation, another schedules auto-deactivation after
 * stopTime plus duration and marks the ability active. A third adds the ability's speed factor to
 * its parent on activation and removes it on deactivation. A fourth absorbs damage. The last
 * strips the speed factor and destroys Hank abilities when their parent dies. The speed factor is
 * keyed by the ability's entity identity throughout.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.CoreGameplay.Rooms.GameModes;
using System.Collections.Generic;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Hank
{
    public static class ServerHankAbilityGameModule
    {
        /// <summary>
        /// Each system goes into the pipeline stage its Add method names: init, service ability, or
        /// cleanup on dead.
        /// </summary>
        public static void Init(Contexts contexts, JasGameConfig gameConfig, IEntityIdentityFactory idFactory, ServerGamePipeline pipeline)
        {
            pipeline.AddInitPartOfSystem(new ServerHankInitAbilitySystem(contexts, gameConfig, idFactory));
            pipeline.AddServiceAbilitySystem(new ServerHankAbilityOnActivateSystem(contexts));
            pipeline.AddServiceAbilitySystem(new ServerHankAbilitySpeedChangeSystem(contexts));
            pipeline.AddServiceAbilitySystem(new ServerHankAbilityDamageAbsorbSystem(contexts, idFactory));
            pipeline.AddCleanupOnDeadSystem(new ServerHankRemoveAbilityOnParentDeathSystem(contexts));
        }
    }

    public class ServerHankAbilityOnActivateSystem : IExecuteSystem
    {
        private readonly IGroup<ServerEntity> _activatedAbilities;

        public ServerHankAbilityOnActivateSystem(Contexts contexts)
        {
            _activatedAbilities = contexts.server.GetGroup(ServerMatcher.AllOf(
                ServerMatcher.HankAbility,
                ServerMatcher.ActivatedInThisFrame));
        }

        public void Execute() => UpdateForActivation();

        private void UpdateForActivation()
        {
            if (_activatedAbilities.count == 0)
            {
                return;
            }

            foreach (ServerEntity ability in _activatedAbilities)
            {
                HankAbilityComponent hank = ability.hankAbility;
                // For example, stopTime 0.5 and duration 3 give 3.5, which is passed as both
                // AutoDeactivate arguments.
                float totalDuration = hank.stopTime.value + hank.duration.value;
                ability.AddAutoDeactivate(totalDuration, totalDuration);
                // ServerHankActivationRestriction checks isActive, so the ability cannot be
                // activated again while this flag stays set.
                ability.isActive = true;
            }
        }
    }

    public class ServerHankAbilitySpeedChangeSystem : IExecuteSystem
    {
        private readonly Contexts _contexts;
        private readonly IGroup<ServerEntity> _abilitiesForActivation;
        private readonly IGroup<ServerEntity> _abilitiesForDeactivation;

        public ServerHankAbilitySpeedChangeSystem(Contexts contexts)
        {
            _contexts = contexts;

            // Both groups need Parent and EntityIdentity because the speed factor is stored on the
            // parent under the ability's identity.
            _abilitiesForActivation = contexts.server.GetGroup(ServerMatcher.AllOf(
                ServerMatcher.HankAbility,
                ServerMatcher.ActivatedInThisFrame,
                ServerMatcher.Parent,
                ServerMatcher.EntityIdentity));

            _abilitiesForDeactivation = contexts.server.GetGroup(ServerMatcher.AllOf(
                ServerMatcher.HankAbility,
                ServerMatcher.DeactivatedInThisFrame,
                ServerMatcher.Parent,
                ServerMatcher.EntityIdentity));
        }

        public void Execute()
        {
            // Activations run before deactivations, so an ability flagged both ways in one frame
            // ends with its factor added and then removed.
            UpdateForActivations();
            UpdateForDeactivations();
        }

        private void UpdateForActivations()
        {
            if (_abilitiesForActivation.count == 0)
            {
                return;
            }

            foreach (ServerEntity ability in _abilitiesForActivation)
            {
                // The ability's entity identity is the key, which lets RemoveSpeedFactor later
                // take off exactly this factor.
                PhysicsMoveSpeedFactorComponentHelper.AddSpeedFactor(_contexts.server, ability.parent.Value, ability.entityIdentity.value, ability.hankAbility.speedFactor.value);
            }
        }

        private void UpdateForDeactivations()
        {
            if (_abilitiesForDeactivation.count == 0)
            {
                return;
            }

            foreach (ServerEntity ability in _abilitiesForDeactivation)
            {
                PhysicsMoveSpeedFactorComponentHelper.RemoveSpeedFactor(_contexts.server, ability.parent.Value, ability.entityIdentity.value);
            }
        }
    }

    public class ServerHankActivationRestriction : IActivationRestriction
    {
        public static readonly ServerHankActivationRestriction Instance = new ServerHankActivationRestriction();

        private ServerHankActivationRestriction()
        {
        }

        public bool IsRestricted(Contexts contexts, ServerEntity entity)
        {
            return entity.isActive; // эффект белсенді кезінде қайта пайдалануға тыйым салынады
        }
    }

    public class ServerHankInitAbilitySystem : InitCharacterAbilityBase
    {
        public ServerHankInitAbilitySystem(Contexts contexts, JasGameConfig config, IEntityIdentityFactory idFactory)
            : base(contexts, config, idFactory, a => a.hasHankAbility)
        {
        }

        protected override void InitAbility(Contexts contexts, ServerEntity character, ServerEntity abilityEntity, ClientEntity blueprint)
        {
            HankAbilityComponent origin = blueprint.hankAbility;
            // CopyTo puts the blueprint's HankAbility settings on the server ability entity; the
            // cooldown below reads the same values from origin.
            origin.CopyTo(abilityEntity);

            abilityEntity.AddActivationRestriction(ServerHankActivationRestriction.Instance);
            abilityEntity.isManualCooldown = true;
            abilityEntity.AddCooldownDescription(new Features.Cooldowns.SimpleCooldownDescription(origin.cooldown.value));

            ReplicationUtils.AddReplication<HankAbilityComponent>(abilityEntity);
        }
    }

    public class ServerHankRemoveAbilityOnParentDeathSystem : ReactiveSystem<ServerEntity>
    {
        private readonly Contexts _contexts;

        public ServerHankRemoveAbilityOnParentDeathSystem(Contexts contexts) : base(contexts.server)
        {
            _contexts = contexts;
        }

        protected override ICollector<ServerEntity> GetTrigger(IContext<ServerEntity> context)
        {
            // CreateCollector with a bare matcher collects on Added, so a parent is handled when
            // Dead is first added to it.
            return context.CreateCollector(ServerMatcher.Dead);
        }

        protected override bool Filter(ServerEntity entity)
        {
            // Dead is checked again because it may have been removed between collection and
            // Execute; EntityIdentity is needed to look up children.
            return entity.hasDead && entity.hasEntityIdentity;
        }

        protected override void Execute(List<ServerEntity> entities)
        {
            ServerContext server = _contexts.server;

            foreach (ServerEntity deadParent in entities)
            {
                CcgEntityId id = deadParent.entityIdentity.value;
                // Children are found through the Parent index by the dead entity's identity; only
                // those with HankAbility are touched.
                foreach (ServerEntity ability in server.GetEntitiesWithParent(id))
                {
                    if (ability.hasHankAbility)
                    {
                        CcgEntityId abilityId = ability.entityIdentity.value;
                        // The factor is removed before the ability is destroyed, so the parent
                        // doesn't keep this ability's speed change after the ability is gone.
                        PhysicsMoveSpeedFactorComponentHelper.RemoveSpeedFactor(server, id, abilityId);
                        DestroyCompanion.DestroyImmediately(ability);
                    }
                }
            }
        }
    }
}
