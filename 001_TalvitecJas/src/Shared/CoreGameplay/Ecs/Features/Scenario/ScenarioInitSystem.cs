/*
 * Brings scenario bots into the game and starts their scenarios. On its first Execute it sends one
 * bot join request for each non-main-player Scenario in the scene. On every Execute it then checks
 * whether each Scenario, main-player ones included, has a server actor with a matching player
 * name. Once all of them do, it creates a client entity holding a scenario component and executor
 * for each Scenario, links that entity back to the Scenario, and stops checking. With no Scenario
 * objects at all, the wait ends on the first frame.
 */
using System.Linq;
using Talvitec.Jas.Client.Applications.Managers.DeveloperTools;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Rpc;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.Network.Messages;
using UnityEngine;
using Entitas;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Scenario
{
    public class ScenarioInitSystem : IExecuteSystem
    {
        private readonly Contexts _contexts;

        private bool _joinRequestsSent;
        private bool _botsJoined;

        public ScenarioInitSystem(Contexts contexts)
        {
            _contexts = contexts;
        }

        public void Execute()
        {
            SendJoinRequests();
            WaitJoinedBots();
        }

        private void WaitJoinedBots()
        {
            if (_botsJoined)
            {
                return;
            }

            var scenarios = Object.FindObjectsOfType<Scenario>();
            // The actors are copied to a list once per check, so both loops see the same set of
            // actors.
            var actors = _contexts.server.GetGroup(ServerMatcher.Actor).AsEnumerable().ToList();
            foreach (var scenario in scenarios)
            {
                var joined = actors.Any(a =>
                    a.hasPlayerName &&
                    a.playerName.name.Equals(scenario.playerName));

                if (!joined)
                {
                    // let's wait while all bots joined
                    return;
                }
            }

            foreach (var scenario in scenarios)
            {
                // Single throws if two actors share the scenario's player name; the loop above has
                // already ensured that at least one exists.
                var actor = actors.Single(a =>
                    a.hasPlayerName &&
                    a.playerName.name.Equals(scenario.playerName));

                var client = _contexts.client.CreateEntity();
                client.AddScenario(actor.actor.ActorId, new ScenarioExecutor(scenario, actor.actor.ActorId), false);
                scenario.entity = client;
            }

            _botsJoined = true;
        }

        private void SendJoinRequests()
        {
            if (_joinRequestsSent)
            {
                return;
            }
            
            var game = _contexts.client.game;
            var scenarios = Object.FindObjectsOfType<Scenario>();
            foreach (var scenario in scenarios)
            {
                if (scenario.mainPlayer)
                {
                    continue;
                }
                
                SendNonMainPlayerJoinRequest(game, scenario);
            }
            
            // This flag is set after the loop even when no request was sent, so requests go out
            // only once.
            _joinRequestsSent = true;
        }

        private void SendNonMainPlayerJoinRequest(GameComponent game, Scenario scenario)
        {
            var joinRequest = JoinRequest.Get();
            joinRequest.Bot = true;
            joinRequest.Scenario = true;
            joinRequest.GameId = game.id.Value;
            // The scenario's player name serves as both player id and display name, and
            // WaitJoinedBots later compares actors' player names against it.
            joinRequest.PlayerId = scenario.playerName;
            joinRequest.PlayerName = scenario.playerName;
            joinRequest.DropTeam = ScenarioDropTeamHelper.GetDropTeamForFaction(scenario.faction);
            joinRequest.GameMode = game.gameMode;
            joinRequest.GameMap = game.map;
            // None sends no team id. A maps to Team.A and any other value to Team.B.
            joinRequest.TeamId = scenario.team == Scenario.Team.None
                ? Maybe<int>.None
                : Maybe<int>.Some(scenario.team == Scenario.Team.A ? Team.A.Id : Team.B.Id);

            Ecs.Features.Rpc.Rpc.ScheduleRpcCall(_contexts, joinRequest);
        }
    }
}
