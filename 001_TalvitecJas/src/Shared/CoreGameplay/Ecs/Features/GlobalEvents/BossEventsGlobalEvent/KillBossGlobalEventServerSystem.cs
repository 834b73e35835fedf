/*
 * Broadcasts a boss-defeat message to every actor in the room once an entity marked as the big
 * turret boss gains the dead component. The collector gathers such entities, and the filter
 * rechecks both components at execution time. One pooled RPC is then filled, sent reliably to all
 * actors and recycled.
 */
using System.Collections.Generic;
using System.Linq;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Entities;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services.Network;
using Talvitec.Jas.Shared.Network.Messages;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.GlobalEvents.BossEventsGlobalEvent
{
    public class KillBossGlobalEventServerSystem : ReactiveSystem<ServerEntity>
    {
        private readonly Contexts _contexts;
        private readonly ISrvNetworkService _network;
        private readonly IGroup<ServerEntity> _roomActors;

        public KillBossGlobalEventServerSystem(Contexts contexts, ISrvNetworkService network)
            : base(contexts.server)
        {
            _contexts = contexts;
            _network = network;
            _roomActors = contexts.server.GetGroup(ServerMatcher.Actor);
        }

        protected override ICollector<ServerEntity> GetTrigger(IContext<ServerEntity> context)
        {
            return context.CreateCollector(ServerMatcher.AllOf(ServerMatcher.BigTurretBoss, ServerMatcher.Dead));
        }

        protected override bool Filter(ServerEntity entity)
        {
            return entity.hasDead && entity.hasBigTurretBoss;
        }

        protected override void Execute(List<ServerEntity> entities)
        {
            if (entities.Count == 0)
            {
                return;
            }

            var response = BossDefeatedRPC.Get();

            // Only the first collected entity's killer is used, so several bosses dying in one
            // pass produce a single message. A death with no killer leaves KillerId unset.
            if (entities[0].dead.killerId.TryGet(out var killerId))
            {
                response.KillerId = Maybe<int>.Some(killerId.Value);
            }
            
            // Every entity with an actor component is a recipient, converted to the network actor
            // form the send call takes.
            IEnumerable<SrvActor> players = _roomActors.AsEnumerable()
                .Select(a => a.AsSrvActor(_contexts));

            _network.SendReliable(response, players);
            // The message goes back to its pool after sending and must not be touched afterwards.
            response.Recycle();
        }
    }
}
