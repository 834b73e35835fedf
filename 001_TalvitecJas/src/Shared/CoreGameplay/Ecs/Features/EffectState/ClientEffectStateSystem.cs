/*
 * Mirrors server-side effect states into the client context. Whenever a server entity has both
 * EffectState and ReplicationId, a client entity is created for it, unless one with that
 * replication id already exists. The client copy gets the same effect fields, a System owner and
 * Interpolation. Entities that lack a required part at execution time are logged and skipped.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Interpolation;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Logging;
using Talvitec.Jas.Shared.Logging;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.EffectState
{
    public class ClientEffectStateSystem : ReactiveSystem<ServerEntity>
    {
        private static readonly ILog Log = LogManager.CreateLog<ClientEffectStateSystem>();

        private readonly Contexts _contexts;

        public ClientEffectStateSystem(Contexts contexts) : base(contexts.server)
        {
            _contexts = contexts;
        }

        protected override ICollector<ServerEntity> GetTrigger(IContext<ServerEntity> context)
        {
            return context.CreateCollector(ServerMatcher.AllOf(ServerMatcher.EffectState, ServerMatcher.ReplicationId));
        }

        /// <summary>
        /// The components are checked again because an entity can lose one between being collected
        /// and Execute running.
        /// </summary>
        protected override bool Filter(ServerEntity entity)
        {
            if (!entity.hasReplicationId || !entity.hasEffectState)
            {
                return LogBadEntitySafe(entity);
            }

            // Returns true only when no client entity has this replication id. Each replicated id
            // therefore produces at most one client copy, and later changes on the server entity
            // are not copied again here.
            return _contexts.client.GetEntityWithReplicationId(entity.replicationId.Value) == null;
        }

        protected override void Execute(List<ServerEntity> entities)
        {
            foreach (ServerEntity entity in entities)
            {
                MakeLocal(entity);
            }
        }

        private void MakeLocal(ServerEntity entity)
        {
            EffectStateComponent component = entity.effectState;
            ClientEntity clientEntity = _contexts.client.CreateEntity();
            clientEntity.AddReplicationId(entity.replicationId.Value);
            clientEntity.AddEffectState(component.victimId, component.damageKind, component.duration, component.timeToDestroy, component.damageAmount, component.stackAmount);
            clientEntity.AddOwnerId(CcgActorId.System);
            clientEntity.AddInterpolation();
        }

        /// <summary>
        /// Dumping the entity can itself throw. The catch keeps a logging failure from escaping
        /// Filter, and the method always returns false so the entity is skipped.
        /// </summary>
        private bool LogBadEntitySafe(ServerEntity entity)
        {
            try
            {
                Log.Error("[ClientEffectStateSystem] Entity without necessary parts " + $"(entity={_contexts.server.DumpSignificantEntity(entity)})");
            }
            catch (System.Exception exception)
            {
                Log.Error(exception, "Unexpected error in ClientEffectStateSystem");
            }

            return false;
        }
    }
}
