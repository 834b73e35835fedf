/*
 * Awards beacon rush win points to the team of whoever kills an entity carrying the
 * grant-beacon-points event. The collector picks up entities that have both the dead and the event
 * components, and the filter rechecks them. Execution then reads the points amount, resolves the
 * killer's team, logs, and adds the points.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Beacons;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Logging;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services.Network;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Meta.Engine.Core.Commons;
using Entitas;
using Talvitec.Jas.Shared.Model;
using GameId = Talvitec.Jas.Shared.Model.GameId;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.GlobalEvents.GrantBeaconPointsToTeamGlobalEvent
{
    public class GrantBeaconPointsToTeamGlobalEventTriggerSystem : ReactiveSystem<ServerEntity>
    {
        private static readonly ILog Log = LogManager.CreateLog<GrantBeaconPointsToTeamGlobalEventTriggerSystem>();
        
        private readonly Contexts _contexts;
        private readonly GameId _gameId;

        public GrantBeaconPointsToTeamGlobalEventTriggerSystem(Contexts contexts) : base(contexts.server)
        {
            _contexts = contexts;
            // The game id is read once at construction and is used only in log output.
            _gameId = contexts.server.game.id;
        }

        protected override ICollector<ServerEntity> GetTrigger(IContext<ServerEntity> context)
        {
            return context.CreateCollector(ServerMatcher.AllOf(ServerMatcher.Dead, 
                ServerMatcher.GrantBeaconPointsToTeamGlobalEvent));
        }

        protected override bool Filter(ServerEntity entity)
        {
            return entity.hasDead && entity.hasGrantBeaconPointsToTeamGlobalEvent;
        }

        protected override void Execute(System.Collections.Generic.List<ServerEntity> entities)
        {
            if (entities.Count == 0)
            {
                return;
            }

            // Only the first collected entity is handled per pass; others collected alongside it
            // award nothing.
            var globalEventEntity = entities[0];
            var globalEvent = globalEventEntity.grantBeaconPointsToTeamGlobalEvent;

            var pointsAmount = globalEvent.pointsAmount.value;

            // Maps the killer id to its actor entity and then to that actor's team. With no killer
            // id, or a killer without a team, the method returns without awarding points.
            if (!globalEventEntity
                .dead.killerId
                .Map(a => _contexts.server.GetEntityWithActor(a))
                .FlatMap(a => a.hasTeam ? Maybe.Some(a.team.value) : Maybe<Team>.None)
                .TryGet(out var keepTeam))
            {
                return;
            }
            
            Log.Debug("Add beacon rush points ("
                      + $"game_id={_gameId},"
                      + $"grant_points_team={keepTeam},"
                      + $"grant_points_amount={pointsAmount})");
                
            // For example, pointsAmount 50 and a killer on some team adds 50 win points to that
            // team.
            _contexts.AddBeaconRushWinPoints(keepTeam, pointsAmount);
        }
    }
}
