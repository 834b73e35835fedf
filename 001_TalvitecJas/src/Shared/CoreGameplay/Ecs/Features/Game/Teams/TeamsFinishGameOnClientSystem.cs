/*
 * Builds the end-of-match report on the client once the game entity carries a team finish result.
 * It collects per-actor statistics into PlayerGameResults and works out win, defeat or draw for
 * the local player from the winner team. It then reports analytics and passes an EndGameResult to
 * the finish service.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.Teams
{
    public class TeamsFinishGameOnClientSystem : IExecuteSystem
    {
        private readonly Contexts _contexts;
        private readonly JasGameConfig _gameConfig;
        private readonly IFinishGameService _finishGameService;
        private readonly IAnalyticsHelper _analyticsHelper;

        public TeamsFinishGameOnClientSystem(Contexts contexts, 
            JasGameConfig gameConfig,
            IFinishGameService finishGameService,
            IAnalyticsHelper analyticsHelper)
        {
            _contexts = contexts;
            _gameConfig = gameConfig;
            _finishGameService = finishGameService;
            _analyticsHelper = analyticsHelper;
        }

        public void Execute()
        {
            var gameEntity = _contexts.server.gameEntity;
            if (gameEntity == null)
            {
                return;
            }

            if (!gameEntity.hasTeamsGameFinish)
            {
                return;
            }

            var winnerTeam = gameEntity.teamsGameFinish.winnerTeam;
            // When there is a winner, this entity's team decides the result, so it must exist and
            // have a team component by then.
            var localPlayerOnServer = _contexts.server.GetEntityWithActor(_contexts.client.localPlayer.Id);
            var playerGameResultsList = new List<PlayerGameResults>();

            foreach (var actorOnServer in _contexts.server.GetEntities(ServerMatcher.Actor))
            {
                var actorId = actorOnServer.actor.ActorId;
                // The System actor and anyone on Team.Evil are left out of the results list.
                if (actorId == CcgActorId.System)
                {
                    continue;
                }

                if (actorOnServer.hasTeam && actorOnServer.team.value == Team.Evil)
                {
                    continue;
                }
                
                // A missing name falls back to a generated "Player (id)" label and missing damage
                // statistics fall back to zero; an actor without a team is listed under Team.None.
                var playerName = actorOnServer.hasPlayerName ? actorOnServer.playerName.name : $"Player ({actorId})";
                var totalTakenDamage = actorOnServer.hasTotalTakenDamageStatistic ? actorOnServer.totalTakenDamageStatistic.value : 0;
                var totalBlockedDamage = actorOnServer.hasTotalBlockedDamageStatistic ? actorOnServer.totalBlockedDamageStatistic.value : 0;
                var lastCharacter = GameUtils.GetLastCharacter(actorOnServer, _contexts);

                // The kill, death, assist, damage and beacon statistic components are passed on as
                // they are, without the has-checks used for the fields above.
                playerGameResultsList.Add(new PlayerGameResults(
                    _gameConfig,
                    actorId,
                    playerName,
                    actorOnServer.hasTeam ? actorOnServer.team.value : Team.None,
                    totalTakenDamage,
                    totalBlockedDamage,
                    actorOnServer.kills,
                    actorOnServer.deaths,
                    actorOnServer.assistsStatistic,
                    actorOnServer.totalDamageStatistic,
                    actorOnServer.beaconCapturedStatistic,
                    lastCharacter
                ));
            }

            MatchResult matchResult;
            // Team.None means a draw for everyone. Otherwise the result is Win when the winner
            // matches the local player's team, and Defeat for any other team.
            if (winnerTeam == Team.None)
            {
                matchResult = MatchResult.Draw;
            }
            else
            {
                matchResult = winnerTeam == localPlayerOnServer.team.value 
                    ? MatchResult.Win 
                    : MatchResult.Defeat;
            }

            var results = new EndGameResult(matchResult, FinishMatchReason.GameEnd, playerGameResultsList);
            // Analytics are reported before MatchComplete receives the results.
            _analyticsHelper.ReportMechOnGameFinish(_contexts);
            _finishGameService.MatchComplete(results);
        }
    }
}
