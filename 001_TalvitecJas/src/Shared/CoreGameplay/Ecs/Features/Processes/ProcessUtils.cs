/*
 * Extension methods that create process entities of each phase in any context whose entity type
 * supports them. Each one creates an entity and attaches the phase's process component with its
 * name and handler. It adds the matching delay component only when delayOpt holds a value. The new
 * entity then joins the group watched by that phase's executor.
 */
using Entitas;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes
{
    public static class ProcessUtils
    {
        public static TEntity CreateProcess<TEntity>(this IContext<TEntity> context, Symbol processName,
            IProcessHandler handler, Maybe<float> delayOpt = default)
            where TEntity : class, IEntity, IProcessEntity, IProcessDelayEntity
        {
            var processEntity = context.CreateEntity();
            processEntity.AddProcess(processName, handler);
            // Without a delay, the handler runs on the first Execute of the matching
            // ProcessExecuteSystem that sees the entity. With one, it runs only after the delay's
            // seconds have counted down.
            if (delayOpt.TryGet(out var delay))
            {
                processEntity.AddProcessDelay(delay);
            }

            return processEntity;
        }

        public static TEntity CreateProcessBefore<TEntity>(this IContext<TEntity> context, Symbol processName,
            IProcessBeforeHandler handler, Maybe<float> delayOpt = default)
            where TEntity : class, IEntity, IProcessBeforeEntity, IProcessBeforeDelayEntity
        {
            var processEntity = context.CreateEntity();
            processEntity.AddProcessBefore(processName, handler);
            if (delayOpt.TryGet(out var delay))
            {
                processEntity.AddProcessBeforeDelay(delay);
            }

            return processEntity;
        }

        public static TEntity CreateProcessAfter<TEntity>(this IContext<TEntity> context, Symbol processName,
            IProcessAfterHandler handler, Maybe<float> delayOpt = default)
            where TEntity : class, IEntity, IProcessAfterEntity, IProcessAfterDelayEntity
        {
            var processEntity = context.CreateEntity();
            processEntity.AddProcessAfter(processName, handler);
            if (delayOpt.TryGet(out var delay))
            {
                processEntity.AddProcessAfterDelay(delay);
            }

            return processEntity;
        }
    }
}
