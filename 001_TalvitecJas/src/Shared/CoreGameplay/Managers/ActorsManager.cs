/*
 * Creates server-side actor entities for bots and for human players. Both public methods go
 * through InnerCreatePlayer, which takes a fresh actor id and attaches replication, the actor id,
 * zeroed statistics and an empty zone record. Each method then adds its own identity marker and
 * the team, and wraps the entity with AsSrvActor for the caller.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Entities;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Zones;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.Model;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using PlayerId = Talvitec.Jas.Shared.Model.PlayerId;

namespace Talvitec.Jas.Shared.CoreGameplay.Managers
{
    public class ActorsManager : IActorsManager
    {
        /// <summary>
        /// Supplies a new actor id on every call to InnerCreatePlayer, and bots and players draw
        /// from this same sequence.
        /// </summary>
        private readonly IActorIdentityFactory _actorIdentity;
        private readonly Contexts _contexts;
        private readonly ITimeService _time;

        public ActorsManager(
            Contexts contexts, IActorIdentityFactory actorIdentityFactory, ITimeService timeService)
        {
            _actorIdentity = actorIdentityFactory;
            _time = timeService;

            _contexts = contexts;
        }

        /// <summary>
        /// A bot actor carries the optional drop team name given to AddBot in place of a player
        /// identity.
        /// </summary>
        public SrvActor CreateBotActor(Team team, Maybe<string> dropTeamName)
        {
            var botEntity = InnerCreatePlayer();

            botEntity.AddBot(dropTeamName);
            botEntity.AddTeam(team);

            return botEntity.AsSrvActor(_contexts);
        }

        /// <summary>
        /// A player actor is tied to its PlayerId through AddSrvPlayerIdentity, and the team is
        /// taken as given rather than looked up here.
        /// </summary>
        public SrvActor CreatePlayerActor(PlayerId playerId, Team team)
        {
            var playerServerEntity = InnerCreatePlayer();

            playerServerEntity.AddSrvPlayerIdentity(playerId);
            playerServerEntity.AddTeam(team);

            return playerServerEntity.AsSrvActor(_contexts);
        }

        /// <summary>
        /// Each call allocates new dictionaries and sets for every statistic, so no two actors
        /// share a collection and every counter starts at zero.
        /// </summary>
        private ServerEntity InnerCreatePlayer()
        {
            var ccgActorId = _actorIdentity.Next();

            var playerServerEntity = _contexts.server.CreateEntity();
            ReplicationUtils.AddReplication(playerServerEntity);

            playerServerEntity.AddActor(ccgActorId);
            playerServerEntity.AddAssistsStatistic(0, new Dictionary<BlueprintId, uint>());
            playerServerEntity.AddDeaths(0, new Dictionary<BlueprintId, uint>());
            playerServerEntity.AddBeaconCapturedStatistic(0, new Dictionary<BlueprintId, uint>());
            playerServerEntity.AddKills(0, new Dictionary<DamageSourceInfo, uint>());
            playerServerEntity.AddDamageStatistic(new Dictionary<CcgEntityId, uint>());
            playerServerEntity.AddTotalDamageStatistic(0, new Dictionary<DamageSourceInfo, uint>());
            playerServerEntity.AddTotalTakenDamageStatistic(0);
            playerServerEntity.AddTotalBlockedDamageStatistic(0);
            playerServerEntity.AddZoneBeholder(new Dictionary<ZoneInstanceId, int>(), new HashSet<DamageZoneBeholderUnit>());
            // Seeds the last-received-message time with the current time since start, converted
            // from seconds, so a new actor's timestamp is its moment of creation.
            playerServerEntity.AddSrvLastReceivedMessageTime(TimeSpan.FromSeconds(_time.TimeSinceStart));

            return playerServerEntity;
        }
    }
}
