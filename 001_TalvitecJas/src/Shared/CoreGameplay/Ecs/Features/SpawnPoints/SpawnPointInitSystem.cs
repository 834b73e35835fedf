/*
 * Mirrors spawn points defined on meta entities into the server context. When a meta entity gains
 * a spawn point component, a new server entity is built with a fresh identity and with the same
 * position, direction and beacon id. It also gets a reference to the meta id, and the team when
 * one is set. CreateSpawnPoint is public and static, so other code can create server spawn points
 * without a meta source by passing None for the meta id.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.SpawnPoints
{
    public class SpawnPointInitSystem : ReactiveSystem<MetaEntity>
    {
        private readonly Contexts _contexts;
        private readonly IEntityIdentityFactory _identityFactory;

        public SpawnPointInitSystem(Contexts contexts, IEntityIdentityFactory identityFactory) : base(contexts.meta)
        {
            _contexts = contexts;
            _identityFactory = identityFactory;
        }

        protected override ICollector<MetaEntity> GetTrigger(IContext<MetaEntity> context)
        {
            return context.CreateCollector(MetaMatcher.SpawnPoint);
        }

        /// <summary>
        /// Every collected entity passes. Execute then reads position, direction, spawnPoint and
        /// metaId with no has-checks, so meta spawn point entities must carry all four.
        /// </summary>
        protected override bool Filter(MetaEntity entity)
        {
            return true;
        }

        protected override void Execute(List<MetaEntity> entities)
        {
            foreach (var entity in entities)
            {
                // The team is copied only when the meta entity has one, and only points with a
                // team can match the team-restricted lookup for beacon id 0.
                CreateSpawnPoint(_contexts.server, _identityFactory, entity.position.value, entity.direction.value,
                    entity.spawnPoint.value, Maybe<MetaId>.Some(entity.metaId.value),
                    entity.hasTeam ? Maybe<Team>.Some(entity.team.value) : Maybe<Team>.None);
            }
        }

        public static void CreateSpawnPoint(ServerContext context, IEntityIdentityFactory identityFactory,
            Vector3 position, Vector3 direction, uint beaconId, Maybe<MetaId> metaId, Maybe<Team> team)
        {
            var entity = context.CreateEntity();

            entity.AddEntityIdentity(identityFactory.Next());
            entity.AddPosition(position);
            entity.AddDirection(direction);
            if (metaId.TryGet(out var metaIdValue))
            {
                entity.AddMetaRef(metaIdValue);
            }

            entity.AddSpawnPoint(beaconId);
            if (team.TryGet(out var teamValue))
            {
                entity.AddTeam(teamValue);
            }
        }
    }
}
