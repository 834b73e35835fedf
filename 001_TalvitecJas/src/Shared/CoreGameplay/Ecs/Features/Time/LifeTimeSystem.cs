/*
 * Ages every entity that has a lifetime component by the frame delta, in either the client or the
 * server context, chosen by the generic entity type.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Time
{
    public class LifeTimeSystem<TEntity> : IExecuteSystem where TEntity : class, IEntity, ILifeTimeEntity
    {
        private readonly ITimeService _timeService;
        private readonly IGroup<TEntity> _entities;

        public LifeTimeSystem(Contexts contexts, ITimeService timeService)
        {
            _timeService = timeService;
            // Any type other than ClientEntity takes the server group, and the explicit cast
            // throws at construction if TEntity is not the server entity type.
            _entities = typeof(TEntity) == typeof(ClientEntity)
                ? (IGroup<TEntity>)contexts.client.GetGroup(ClientMatcher.LifeTime)
                : (IGroup<TEntity>)contexts.server.GetGroup(ServerMatcher.LifeTime);
        }

        public void Execute()
        {
            var dt = _timeService.TimeSinceLastFrameSeconds;
            foreach (var entity in _entities)
            {
                entity.lifeTime.value += dt;
            }
        }
    }
}
