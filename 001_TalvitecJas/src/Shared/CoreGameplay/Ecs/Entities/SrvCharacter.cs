/*
 * Creates the server entity for a character and keeps a Prometheus gauge of live characters.
 * CreateCharacter increments the gauge and registers a destroy handler that decrements it. It then
 * adds identity, owner, stats and team, and links the character to its meta entity if one can be
 * found.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Prometheus;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Entities
{
    public readonly struct SrvCharacter
    {
        public readonly ServerEntity Entity;

        public SrvCharacter(ServerEntity entity) => Entity = entity;
    }

    // ReSharper disable RedundantNameQualifier
    [UsedImplicitly]
    public static class SrvCharacterCompanion
    {
        /// <summary>
        /// Shared by every character entity; the count goes up on creation and down when such an
        /// entity is destroyed.
        /// </summary>
        private static readonly Gauge CharactersCount = Prometheus.Metrics
            .CreateGauge("characters_count", "Number of characters");

        /// <summary>
        /// A single static delegate, so every character subscribes the same handler instance.
        /// </summary>
        private static readonly Entitas.EntityEvent DecreaseCharactersCount = (entity) => { CharactersCount.Dec(); };

        public static SrvCharacter CreateCharacter(
            this Contexts contexts,
            JasGameConfig gameConfig,
            CcgActorId ownerId,
            CcgEntityId characterId,
            BlueprintId characterMetaId, int characterLevel,
            IReadOnlyDictionary<int, int> characterPerksLevels,
            uint currentHitPoints,
            uint maxHitPoints)
        {
            var serverContext = contexts.server;
            var metaContext = contexts.meta;

            var owner = serverContext.GetEntityWithActor(ownerId);
            var entity = serverContext.CreateEntity();

            CharactersCount.Inc();
            entity.OnDestroyEntity += DecreaseCharactersCount;

            entity.AddReplication();

            entity.AddOwnerId(ownerId);
            entity.AddEntityIdentity(characterId);
            entity.AddCharacter(characterMetaId, characterLevel, characterPerksLevels);
            entity.AddHealth(currentHitPoints);
            entity.AddMaxHealth(maxHitPoints);

            entity.isVisibilityTrackAbility = true;

            // The team is copied from the owning actor at creation; an owner without a team leaves
            // the character without one.
            if (owner.hasTeam)
            {
                entity.AddTeam(owner.team.value);
            }

            // Indexing requires characterMetaId to be present in the config.
            var characterDescription = gameConfig.Characters[characterMetaId];

            // Looks for a meta entity under the character id first, then falls back to the id from
            // the description's AssetRemap. MetaRef is added only when either lookup finds one.
            var characterMetaEntity = metaContext.GetEntitiesWithCharacter(characterMetaId).FirstOrDefault();

            if (characterMetaEntity == null! && characterDescription.AssetRemap.TryGet(out var characterAssetRemapId))
            {
                characterMetaEntity = metaContext
                    .GetEntitiesWithCharacter(BlueprintId.ValueOf(characterAssetRemapId))
                    .FirstOrDefault();
            }

            if (characterMetaEntity != null!)
            {
                entity.AddMetaRef(characterMetaEntity.metaId.value);
            }

            FactionAbilityUtils.AttachFactionAbility(entity, gameConfig);

            return new SrvCharacter(entity);
        }

        public static SrvCharacter AsCharacter(this ServerEntity entity) => new SrvCharacter(entity);

        public static CcgEntityId GetId(this SrvCharacter character) => character.Entity.entityIdentity.value;
    }
}
