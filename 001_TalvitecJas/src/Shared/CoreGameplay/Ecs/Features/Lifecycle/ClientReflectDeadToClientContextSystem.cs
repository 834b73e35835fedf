/*
 * Copies death from the server context into the client context. Whenever a server entity has both
 * Dead and EntityIdentity, the client entity with the same identity gets a Dead component with the
 * same killer and time. Client entities that are missing or already dead are left untouched, so
 * each client entity is marked only once.
 */
using Entitas;
using JetBrains.Annotations;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Logging;
using Talvitec.Jas.Shared.Logging;
using System.Collections.Generic;
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle
{
    public class ClientReflectDeadToClientContextSystem : ReactiveSystem<ServerEntity>
    {
        private readonly Contexts _contexts;
        public ClientReflectDeadToClientContextSystem(Contexts contexts) :
            base(contexts.server)
        {
            _contexts = contexts;
        }

        protected override ICollector<ServerEntity> GetTrigger(IContext<ServerEntity> context)
        {
            // The collector gathers entities as they enter this group; Filter rechecks both
            // components because an entity can lose them before Execute runs.
            return context.CreateCollector(ServerMatcher.AllOf(
                ServerMatcher.Dead,
                ServerMatcher.EntityIdentity));
        }

        protected override bool Filter(ServerEntity entity)
        {
            return entity.hasDead && entity.hasEntityIdentity;
        }

        protected override void Execute(List<ServerEntity> deadEntities)
        {
            var context = _contexts.client;
            foreach (var serverEntity in deadEntities)
            {
                var clientEntity = context.GetEntityWithEntityIdentity(serverEntity.entityIdentity.value);
                // The hasDead check stops an already marked client entity from being given a
                // second Dead component.
                if (clientEntity == null || clientEntity.hasDead)
                {
                    continue;
                }

                var dead = serverEntity.dead;
                clientEntity.AddDead(dead.killerId, dead.time);
                if (Log.IsDebugEnabled())
                {
                    Log.Debug("Client entity marked as dead " + LogUtils.DumpSignificantEntity(context, clientEntity));
                }
            }
        }

        private static readonly ILog Log = LogManager.CreateLog<ClientReflectDeadToClientContextSystem>();
    }
}
