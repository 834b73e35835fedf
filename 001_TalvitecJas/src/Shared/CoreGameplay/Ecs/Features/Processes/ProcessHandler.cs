/*
 * Lets typed handlers implement the untyped IProcessHandler by casting the entity to TEntity; an
 * entity of another type throws InvalidCastException.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes
{
    public abstract class ProcessHandler<TEntity> : IProcessHandler where TEntity : IEntity
    {
        public ProcessState Handle(Contexts contexts, IEntity process, float deltaTime)
        {
            return Handle(contexts, (TEntity)process, deltaTime);
        }

        protected abstract ProcessState Handle(Contexts contexts, TEntity process, float deltaTime);
    }
}
