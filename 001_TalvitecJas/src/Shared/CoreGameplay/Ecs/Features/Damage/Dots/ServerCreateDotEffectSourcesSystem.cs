/*
 * Attaches on-damage damage-over-time sources to server entities as they enter the EntityIdentity
 * group. For each such entity it derives a meta id from its character or weapon config, using the
 * asset remap when one is set. It then searches client entities indexed under that meta id for the
 * first one with DotEffectSettings. If one is found, it creates a child server entity that copies
 * the description's damage mask and settings and gets a fresh unique-source activator. Entities
 * with neither a character nor a weapon, or with no matching description, get nothing.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.Dots
{
    public sealed class ServerCreateDotEffectSourcesSystem : ReactiveSystem<ServerEntity>
    {
        private static readonly ILog Log = LogManager.CreateLog<ServerCreateDotEffectSourcesSystem>();

        private readonly Contexts _contexts;
        private readonly JasGameConfig _gameConfig;
        private readonly IEntityIdentityFactory _idFactory;

        public ServerCreateDotEffectSourcesSystem(
            Contexts contexts,
            JasGameConfig gameConfig,
            IEntityIdentityFactory idFactory
        ) : base(contexts.server)
        {
            _contexts = contexts;
            _gameConfig = gameConfig;
            _idFactory = idFactory;
        }

        protected override ICollector<ServerEntity> GetTrigger(IContext<ServerEntity> context)
        {
            // Collects entities entering the EntityIdentity group.
            return context.CreateCollector(ServerMatcher.EntityIdentity);
        }

        protected override bool Filter(ServerEntity entity)
        {
            // Re-checked because the identity may be removed between collection and execution.
            return entity.hasEntityIdentity;
        }

        protected override void Execute(List<ServerEntity> entities)
        {
            var contextsClient = _contexts.client;

            foreach (var entity in entities)
            {
                // Descriptions are looked up on client entities, so the client context must
                // already hold them when this system runs.
                var metaId = GetMetaId(_gameConfig, entity);
                var dotEffectClientDescriptionEntity = FindDotEffectDescription(contextsClient, metaId);

                if (dotEffectClientDescriptionEntity.TryGet(out var clientDotEffectDescriptionEntity))
                {
                    CreateDotEffectSource(entity, clientDotEffectDescriptionEntity);
                }
            }
        }

        private void CreateDotEffectSource(ServerEntity dotSource, ClientEntity dotEffectDescriptionEntity)
        {
            // Only the on-damage trigger kind is handled; a description that has settings but no
            // trigger description is logged as an error and skipped.
            if (dotEffectDescriptionEntity.hasDotEffectOnDamageTriggerDescription)
            {
                CreateOnDamageDotEffectSource(dotSource, dotEffectDescriptionEntity);
            }
            else
            {
                Log.Error(
                    "Unknown dot effect:\r\n" +
                    $"source={dotSource}," +
                    $"effect={dotEffectDescriptionEntity}"
                );
            }
        }

        private void CreateOnDamageDotEffectSource(ServerEntity dotSource, ClientEntity dotEffectDescriptionEntity)
        {
            var compDotEffectOnDamageTriggerDescription = dotEffectDescriptionEntity.dotEffectOnDamageTriggerDescription;
            var dotEffectSettings = dotEffectDescriptionEntity.dotEffectSettings.settings;

            // The new entity is a child of the dot source; ServerDotEffectOnDamageTriggerSystem
            // reads that parent id to decide whose damage fires the trigger.
            var dotEffectSource = _contexts.server.CreateWithParent(_idFactory, dotSource);
            dotEffectSource.AddDotEffectOnDamageTrigger(dotSource.entityIdentity.value, compDotEffectOnDamageTriggerDescription.damageMask);
            dotEffectSource.AddDotEffectSettings(dotEffectSettings);
            // Each source gets its own activator instance, and all of them share the same id
            // factory.
            dotEffectSource.AddDotEffectActivator(new UniqueSourceDotEffect.UniqueSourceDotEffectActivator(_idFactory));
        }

        private static string GetMetaId(JasGameConfig gameConfig, ServerEntity entity)
        {
            // Character is checked before weapon, so an entity with both uses its character
            // config. GetOrElse falls back to the id's own value when no remap is set.
            if (entity.hasCharacter)
            {
                return gameConfig.Characters[entity.character.id].AssetRemap.GetOrElse(entity.character.id.Value);
            }

            if (entity.hasWeapon)
            {
                return gameConfig.Weapons[entity.weapon.id].AssetRemap.GetOrElse(entity.weapon.id.Value);
            }

            return null;
        }

        private static Maybe<ClientEntity> FindDotEffectDescription(ClientContext context, string metaId)
        {
            // Null, empty or whitespace ids yield None without a lookup; this includes the null
            // returned by GetMetaId.
            if (string.IsNullOrWhiteSpace(metaId))
            {
                return Maybe<ClientEntity>.None;
            }

            // Returns the first match in index enumeration order; if several entities share the
            // meta id, only that first match is used.
            foreach (var clientEntity in context.GetEntitiesWithMetaPartOf(metaId))
            {
                if (clientEntity.hasDotEffectSettings)
                {
                    return Maybe<ClientEntity>.Some(clientEntity);
                }
            }

            return Maybe<ClientEntity>.None;
        }
    }
}
