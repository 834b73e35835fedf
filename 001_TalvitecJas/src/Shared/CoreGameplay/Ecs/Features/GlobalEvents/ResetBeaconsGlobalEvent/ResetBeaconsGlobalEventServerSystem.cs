/*
 * When an entity flagged with the reset-beacons event dies, clears every beacon except those owned
 * by the killer's team. The collector gathers dead flagged entities and the filter rechecks both
 * conditions. Execution resolves the killer's team as an optional value, then walks all entities
 * with a beacon state. On each beacon not kept, it sets the owner to none and the points to zero.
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

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.GlobalEvents.ResetBeaconsGlobalEvent
{
    public class ResetBeaconsGlobalEventServerSystem : ReactiveSystem<ServerEntity>
    {
        private static readonly ILog Log = LogManager.CreateLog<ResetBeaconsGlobalEventServerSystem>();

        private readonly Contexts _contexts;
        private readonly GameId _gameId;
        private readonly IGroup<ServerEntity> _beaconEntities;

        public ResetBeaconsGlobalEventServerSystem(Contexts contexts) : base(contexts.server)
        {
            _contexts = contexts;
            _gameId = contexts.server.game.id;
            // Holds every entity that has a beacon state, whichever team owns it.
            _beaconEntities = contexts.server.GetGroup(ServerMatcher.BeaconState);
        }

        protected override ICollector<ServerEntity> GetTrigger(IContext<ServerEntity> context)
        {
            return context.CreateCollector(ServerMatcher.AllOf(ServerMatcher.Dead, ServerMatcher.ResetBeaconsGlobalEvent));
        }

        protected override bool Filter(ServerEntity entity)
        {
            return entity.hasDead && entity.isResetBeaconsGlobalEvent;
        }

        protected override void Execute(System.Collections.Generic.List<ServerEntity> entities)
        {
            // Only the first collected entity is used below; others dying in the same pass add no
            // further reset.
            if (entities.Count == 0)
            {
                return;
            }

            // keepTeam remains None when there is no killer id or the killer has no team.
            var keepTeam = entities[0]
                .dead.killerId
                .Map(a => _contexts.server.GetEntityWithActor(a))
                .FlatMap(a => a.hasTeam ? Maybe.Some(a.team.value) : Maybe<Team>.None);

            // keepTeam is logged as an optional value, not unwrapped.
            Log.Debug($"Reset beacons (game_id={_gameId},keep_team={keepTeam})");
            
            foreach (ServerEntity beaconEntity in _beaconEntities)
            {
                var beaconState = beaconEntity.beaconState;
                // Beacons whose owner equals keepTeam keep both owner and points. For example,
                // with the killer on team A, A's beacons stay while all others are cleared.
                if (beaconState.owner == keepTeam)
                {
                    continue;
                }

                // Logs each reset beacon with its id and its previous owner before the state is
                // cleared.
                Log.Debug("Reset beacon ("
                          + $"game_id={_gameId},"
                          + $"beacon_id={beaconEntity.beacon.id},"
                          + $"beacon_team={beaconState.owner})");
                
                beaconState.owner = Maybe<Team>.None;
                beaconState.points = 0;
            }
        }
    }
}
