/*
 * At match end, builds per-player quest statistics on the server, sends them to the meta server as
 * one SaveGameResultCommand, then tells the room the game is finished. OnMatchCompleted starts
 * this work as a task without waiting for it, and CompleteMatchAsync calls Room.GameFinished
 * whether sending succeeds or throws. SendMatchResultsAsync walks the actor entities and drops the
 * system actor, bots, and players with mechs left who are stale or have asked to leave. For each
 * remaining player it collects team game points, the character from the player's drop team, and
 * the statistic components converted to plain strings and lists. Only the sending step is guarded
 * by a catch, which logs and swallows errors.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Talvitec.Jas.Meta.Model.Commands;
using Talvitec.Jas.Meta.Model.Quests;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Entities;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.CoreGameplay.Rooms;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Quests
{
    public sealed partial class QuestSendStatisticSystem : IServerMatchCompletedSystem
    {
        private static readonly ILog Log = LogManager.CreateLog<QuestSendStatisticSystem>();
        /// <summary>
        /// These are shared by every model that lacks the matching component, so they must not be
        /// modified.
        /// </summary>
        private static readonly List<DamageSource> EmptyDamageSourceStatistic = new List<DamageSource>();
        private static readonly Dictionary<string, uint> EmptyBlueprintIntStatistic = new Dictionary<string, uint>();
        private static readonly Dictionary<string, float> EmptyBlueprintFloatStatistic = new Dictionary<string, float>();

        /// <summary>
        /// Игроки, которые дисконнекнулись ранее этого порога, не попадают в эндмеч статистику
        /// </summary>
        private const float RecentOnlineTimeout = 15f;

        private readonly Contexts _contexts;
        private readonly IGameServerClient _client;
        private readonly Room _room;
        private readonly ITimeService _timeService;

        public QuestSendStatisticSystem(Contexts contexts, IGameServerClient client, Room room,
            ITimeService timeService)
        {
            _contexts = contexts;
            _client = client;
            _room = room;
            _timeService = timeService;
        }

        public void OnMatchCompleted()
        {
            // StartNew with an async delegate returns a nested task that is not awaited, so
            // failures are not observed here.
            Task.Factory.StartNew(CompleteMatchAsync);
        }

        private async Task CompleteMatchAsync()
        {
            try
            {
                await SendMatchResultsAsync();
            }
            finally
            {
                // Runs even when building the results throws before the send's own catch is
                // reached.
                _room.GameFinished();
            }
        }

        private async Task SendMatchResultsAsync()
        {
            var actors = _contexts.server.GetGroup(ServerMatcher.Actor);
            float teamAGamePoints = 0, teamBGamePoints = 0;

            // Only beacon rush provides team points; in other modes every player gets 0.
            if (_contexts.server.gameEntity.hasBeaconRushGameState)
            {
                var beaconRushGameState = _contexts.server.gameEntity.beaconRushGameState;
                teamAGamePoints = beaconRushGameState.teamAPoints;
                teamBGamePoints = beaconRushGameState.teamBPoints;
            }

            // Taken once, so each actor's character lookup below scans this snapshot.
            var characterIds = _contexts.server.GetGroup(ServerMatcher.DropTeamMember).GetEntities();
            var now = _timeService.TimeSinceStart;
            var players = new List<PlayerId>();
            var model = new Dictionary<string, QuestStatisticModel>();
            foreach (var actorEntity in actors)
            {
                if (IsShouldSkipActorResults(_contexts, actorEntity, now, out var actorId))
                {
                    continue;
                }

                var gamePoints = 0f;
                if (actorEntity.hasTeam)
                {
                    // Any team other than Team.A receives team B's points.
                    gamePoints = actorEntity.team.value == Team.A ? teamAGamePoints : teamBGamePoints;
                }

                // First throws InvalidOperationException when no drop team member is owned by this
                // actor. That throw happens outside the try below, so it ends the send, while the
                // finally in CompleteMatchAsync still calls GameFinished.
                var characterId = characterIds
                    .First(x => x.hasOwnerId && x.ownerId.Value == actorId)
                    .dropTeamMember.character.id;
                var playerId = new PlayerId(actorEntity.srvPlayerIdentity.Value.Value);
                var questStatistic = CreateModel(characterId, playerId, actorEntity, gamePoints);
                // Dictionary.Add throws on a duplicate player id, and that exception likewise
                // escapes before the send.
                model.Add(playerId.Value, questStatistic);
                players.Add(playerId);
            }

            try
            {
                // With no eligible players nothing is sent, yet GameFinished still runs.
                if (players.Count <= 0)
                {
                    return;
                }

                var command = new SaveGameResultCommand
                {
                    GameStatistics = model.Values.ToArray()
                };

                var gameId = _room.GameId;
                Log.Info($"Send game results to meta server (game_id={gameId}"
                         + $"", new object[] { });

                var sw = Stopwatch.StartNew();
                // The room's game id also serves as the transaction id for the command sent on
                // behalf of all listed players.
                await _client.ExecutePlayerCommand(players, new TransactionId(gameId.Value), command);
                Log.Info($"Game results was send successfully ("
                         + $"game_id={gameId}, "
                         + $"elapsed_ms={sw.ElapsedMilliseconds:F2}ms)", new object[] { });
            }
            catch (Exception ex)
            {
                // Errors from sending are logged and not rethrown, so the method completes
                // normally.
                Log.Error(ex, "Unexpected error occured on send game results to meta server.");
            }
        }

        private static bool IsShouldSkipActorResults(Contexts contexts, ServerEntity actorEntity, float now,
            out CcgActorId actorId)
        {
            actorId = actorEntity.actor.ActorId;
            // The system actor and bots never report statistics.
            if (actorId == CcgActorId.System)
            {
                return true;
            }

            if (actorEntity.hasBot)
            {
                return true;
            }

            var actor = new SrvActor(actorEntity, contexts);
            // An actor with no available mechs left is always reported, regardless of connection
            // state or leave request.
            if (SrvActorCompanion.AvailableMechCount(actor) == 0)
            {
                return false;
            }

            // Otherwise the actor is reported only if it is not stale within RecentOnlineTimeout
            // seconds and has not asked to leave. For example, a connected player with a leave
            // request is skipped and logged.
            var isRecentlyConnected = !SrvActorCompanion.IsStale(actor, now, RecentOnlineTimeout);
            var isLeaveGameRequest = IsPlayerHaveLeaveRequest(contexts, actor);
            if (isRecentlyConnected && !isLeaveGameRequest)
            {
                return false;
            }

            var playerId = new PlayerId(actorEntity.srvPlayerIdentity.Value.Value);
            Log.Info($"Skip player results (player_id={playerId.Value})");
            return true;
        }

        private static bool IsPlayerHaveLeaveRequest(Contexts contexts, SrvActor actor)
        {
            // The leave request flag lives on the client context entity that shares the actor's
            // replication id; when no such entity exists, it counts as no request.
            var entityWithReplicationId =
                contexts.client.GetEntityWithReplicationId(actor.Entity.replicationId.Value);

            return entityWithReplicationId != null && entityWithReplicationId.isLeaveGameRequest;
        }

        private QuestStatisticModel CreateModel(BlueprintId characterId, PlayerId playerId, ServerEntity entity,
            float gamePoints)
        {
            // Without a TeamsGameFinish component the winner is Team.None, which also marks the
            // match as a draw.
            var winnerTeam = _contexts.server.gameEntity.hasTeamsGameFinish
                ? _contexts.server.gameEntity.teamsGameFinish.winnerTeam
                : Team.None;
            // isWinner needs both a team component and that team to equal the winner.
            var isWinner = entity.hasTeam && entity.team.value == winnerTeam;
            var isDraw = winnerTeam == Team.None;
            // Each missing statistic component falls back to a shared empty collection. Health
            // regen is truncated to a whole number through int, so 12.7 becomes 12.
            return new QuestStatisticModel
            {
                characterIdFromPlayerDropTeam = characterId.Value,
                playerId = playerId.Value,
                gamePoints = gamePoints,
                kills = entity.hasKills
                    ? Convert(entity, entity.kills.statistics)
                    : EmptyDamageSourceStatistic,
                assists = entity.hasAssistsStatistic
                    ? Convert(entity.assistsStatistic.statistics)
                    : EmptyBlueprintIntStatistic,
                damage = entity.hasTotalDamageStatistic
                    ? Convert(entity, entity.totalDamageStatistic.statistics)
                    : EmptyDamageSourceStatistic,
                beaconCaptured = entity.hasBeaconCapturedStatistic
                    ? Convert(entity.beaconCapturedStatistic.statistics)
                    : EmptyBlueprintIntStatistic,
                beaconNeutralized = entity.hasBeaconNeutralizedStatistic
                    ? Convert(entity.beaconNeutralizedStatistic.statistics)
                    : EmptyBlueprintIntStatistic,
                beaconDefended = entity.hasBeaconDefendedStatistic
                    ? Convert(entity, entity.beaconDefendedStatistic.statistics)
                    : EmptyDamageSourceStatistic,
                abilityTime = entity.hasAbilityTimeStatistics
                    ? Convert(entity.abilityTimeStatistics.statistics)
                    : EmptyBlueprintFloatStatistic,
                abilityActivation = entity.hasAbilityActivationStatistic
                    ? Convert(entity.abilityActivationStatistic.statistics)
                    : EmptyBlueprintIntStatistic,
                healthRegen = (uint)(entity.hasHealthRegenStatistic ? (int)entity.healthRegenStatistic.value : 0),
                isWinner = isWinner,
                isDraw = isDraw,
            };
        }

        /// <summary>
        /// One entry per damage source. A source without a character is credited to the player's
        /// last spawned character.
        /// </summary>
        private static List<DamageSource> Convert(
            ServerEntity entity,
            Dictionary<DamageSourceInfo, uint> statistics)
        {
            // Stays null when the player has no LastSpawnedCharacter, so such sources then get no
            // character.
            var fallbackCharacter = entity.hasLastSpawnedCharacter
                ? entity.lastSpawnedCharacter.characterMetaId.Value
                : null;

            // Dealer holds either a weapon (left) or an ability (right); the id of the other kind
            // is left null.
            return statistics
                .Select(kvp => new DamageSource
                {
                    character = kvp.Key.Character.TryGet(out var sourceCharacter) ? sourceCharacter.Value : fallbackCharacter,
                    weaponId = kvp.Key.Dealer.TryGetLeft(out var sourceWeapon) ? sourceWeapon.Value : null,
                    abilityId = kvp.Key.Dealer.TryGetRight(out var sourceAbility) ? sourceAbility.Value : null,
                    value = kvp.Value,
                })
                .ToList();
        }

        private static Dictionary<string, T> Convert<T>(
            Dictionary<BlueprintId, T> statistics)
        {
            // Keys become their string value so the model holds plain strings.
            return statistics
                .ToDictionary(kvp => kvp.Key.Value, kvp => kvp.Value);
        }
    }
}
