/*
 * Turns kill events into team deathmatch points while the game is in Battle. For each kill it
 * finds the killer's server entity by actor and logs and skips the kill when the killer or its
 * team is missing. Otherwise it adds one point to the killer team's counter in the game's
 * TdmGameStateComponent.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Events;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.Logging;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.Teams.TeamDeathMatch
{
    public class TdmUpdateKillStatisticsSystem : IEventSystem
    {
        private static readonly ILog Log = LogManager.CreateLog<TdmUpdateKillStatisticsSystem>();
        
        private readonly Contexts _contexts;

        public TdmUpdateKillStatisticsSystem(Contexts contexts)
        {
            _contexts = contexts;
            EventsGroup = contexts.events.GetGroup(EventsMatcher.KillEvent);
        }

        public IGroup<EventsEntity> EventsGroup { get; }
        
        public void Handle(IReadOnlyCollection<EventsEntity> events)
        {
            var game = _contexts.server.gameEntity;
            // Kills outside Battle, such as during warm-up or after EndBattle, change no score.
            if (!game.hasGameState || game.gameState.state != GameStates.Battle)
            {
                return;
            }
            
            foreach (var eventEntity in events)
            {
                var killEvent = eventEntity.killEvent;

                // A failed lookup skips only that one event; the rest of the batch is still
                // counted.
                var killerOnServer = _contexts.server.GetEntityWithActor(killEvent.killerActor);
                if (killerOnServer == null)
                {
                    Log.Error($"Killer not found (killer_id={killEvent.killerActor.Value})");
                    continue;
                }

                if (!killerOnServer.hasTeam)
                {
                    Log.Error($"Killer team not found (killer_id={killEvent.killerActor.Value})");
                    continue;
                }


                var team = killerOnServer.team.value;

                var gameState = _contexts.server.gameEntity.tdmGameState;
                // Only Team.A is checked by name; a killer on any other team adds to teamBPoints.
                if (team == Team.A)
                {
                    gameState.teamAPoints += 1;
                }
                else
                {
                    gameState.teamBPoints += 1;
                }
            }
        }
    }
}
