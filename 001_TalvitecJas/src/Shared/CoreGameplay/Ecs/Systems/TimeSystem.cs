/*
 * Stamps the current frame from ITimeService onto one actor's TimeComponent on each execute,
 * adding the component when the actor lacks it.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Entities;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Systems
{
    public class TimeSystem<TContext, TEntity> : IExecuteSystem
        where TContext : IUniversalContext<TEntity>, IContext<TEntity>
        where TEntity : class, IEntity, ITimeEntity
    {
        private readonly TContext _context;
        private readonly ITimeService _time;
        private readonly CcgActorId _actorId;

        public TimeSystem(TContext context, ITimeService time, CcgActorId actorId)
        {
            _context = context;
            _time = time;
            _actorId = actorId;
        }

        public void Execute()
        {
            // With no actor for this id the frame is skipped, and stamping resumes once the actor
            // exists.
            var actor = _context.FindActor(_actorId);
            if (actor == null)
                return;

            actor.GetOrAdd<TimeComponent>().value = _time.CurrentFrame;
        }
    }
}
