/*
 * This abstract base serves network message handlers that spawn characters. It holds the game
 * config, the entity identity factory and the spawn point resolver. CreateCharacter forwards
 * these, together with the caller's arguments, to ServerSpawnUtils.SpawnNewCharacter, so
 * subclasses need not keep the services themselves.
 */
using System.Collections.Generic;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Entities;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.SpawnPoints;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.Model;
using Talvitec.Jas.Shared.Network;
using Talvitec.Jas.Shared.Network.Messages;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Systems.Server
{
    /// <summary>
    /// Spawns units on server.
    /// </summary>
    public abstract class ServerSpawnSystemBase<TMessage> : ServerNetworkMessageHandlerBase<ServerContext, ServerEntity, TMessage>
        where TMessage : INetworkMessage
    {
        private readonly JasGameConfig _gameConfig;
        private readonly IEntityIdentityFactory _entityIdentity;
        private readonly ISpawnPointResolver _spawnPointResolver;
        
        
        protected ServerSpawnSystemBase(
            Contexts contexts,
            JasGameConfig gameConfig,
            IEntityIdentityFactory entityIdentity,
            ISpawnPointResolver spawnPointResolver) : base(contexts)
        {
            _gameConfig = gameConfig;
            _entityIdentity = entityIdentity;
            _spawnPointResolver = spawnPointResolver;
        }


        /// <summary>
        /// The result is Left with an error text or Right with the spawned character. In
        /// spawnPoint, Left is a point number and Right is an explicitly resolved position.
        /// aiBrainIdOpt is None for a player-controlled spawn.
        /// </summary>
        protected Either<string, SrvCharacter> CreateCharacter(
            SrvActor actor,
            BlueprintId characterBlueprintId,
            int characterLevel,
            IReadOnlyDictionary<int, int> characterPerksLevels,
            Maybe<ServerEntity> dropTeamMemberEntity,
            Either<int, global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.SpawnPoints.ResolvedSpawnPoint> spawnPoint,
            Maybe<CcgActorId> aiBrainIdOpt)
        {
            return ServerSpawnUtils.SpawnNewCharacter(_gameConfig, actor, characterBlueprintId, characterLevel, characterPerksLevels, _entityIdentity, _spawnPointResolver, dropTeamMemberEntity, spawnPoint, aiBrainIdOpt);
        }
    }
}
