/*
 * Bridges the generic ProcessExecuteSystem to the three process kinds (main, before and after) on
 * either the client or the server context. Each executor's Init picks the group of entities
 * carrying its process component and records the index of its matching delay component, which the
 * system reads right after Init. RunHandle forwards to the handler stored on the entity, and
 * GetProcessName supplies the label used for profiling. The context is chosen by comparing TEntity
 * with ClientEntity, so any other entity type takes the server branch.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes
{
    public abstract class IProcessExecutor<TEntity> where TEntity : class, IEntity
    {
        /// <summary>
        /// Written by Init and still 0 before Init runs, so callers read it only after calling
        /// Init.
        /// </summary>
        public int DelayComponentIndex { get; protected set; }

        public abstract IGroup<TEntity> Init(Contexts contexts);
        public abstract ProcessState RunHandle(Contexts contexts, TEntity processEntity, float delta);
        public abstract Symbol GetProcessName(TEntity processEntity);

        protected bool IsClient => typeof(TEntity) == typeof(ClientEntity);
    }

    public class ProcessExecutor<TEntity> : IProcessExecutor<TEntity>
        where TEntity : class, IEntity, IProcessEntity, IProcessDelayEntity
    {
        public override IGroup<TEntity> Init(Contexts contexts)
        {
            // The delay index and the group come from the same IsClient choice, so the group and
            // the delay component belong to one context.
            DelayComponentIndex = IsClient ? ClientComponentsLookup.ProcessDelay : ServerComponentsLookup.ProcessDelay;
            return IsClient ? contexts.client.GetGroup(ClientMatcher.Process) as IGroup<TEntity> :
                contexts.server.GetGroup(ServerMatcher.Process) as IGroup<TEntity>;
        }

        public override ProcessState RunHandle(Contexts contexts, TEntity processEntity, float delta)
        {
            // The handler returns the state that decides whether the entity survives;
            // ProcessExecuteSystem destroys the entity on Terminate.
            return processEntity.process.handler.Handle(contexts, processEntity, delta);
        }

        public override Symbol GetProcessName(TEntity processEntity)
        {
            return processEntity.process.name;
        }
    }

    public class ProcessBeforeExecutor<TEntity> : IProcessExecutor<TEntity>
        where TEntity : class, IEntity, IProcessBeforeEntity, IProcessBeforeDelayEntity
    {
        /// <summary>
        /// Set in Init; RunHandle passes this stored instance to the handler instead of its own
        /// contexts argument.
        /// </summary>
        private Contexts _contexts;

        public override IGroup<TEntity> Init(Contexts contexts)
        {
            _contexts = contexts;
            DelayComponentIndex =
                IsClient ? ClientComponentsLookup.ProcessBeforeDelay : ServerComponentsLookup.ProcessBeforeDelay;
            return IsClient ? contexts.client.GetGroup(ClientMatcher.ProcessBefore) as IGroup<TEntity> :
                contexts.server.GetGroup(ServerMatcher.ProcessBefore) as IGroup<TEntity>;
        }

        public override ProcessState RunHandle(Contexts contexts, TEntity processEntity, float delta)
        {
            return processEntity.processBefore.handler.BeforeHandle(_contexts, processEntity, delta);
        }

        public override Symbol GetProcessName(TEntity processEntity)
        {
            return processEntity.processBefore.name;
        }
    }

    public class ProcessAfterExecutor<TEntity> : IProcessExecutor<TEntity>
        where TEntity : class, IEntity, IProcessAfterEntity, IProcessAfterDelayEntity
    {
        public override IGroup<TEntity> Init(Contexts contexts)
        {
            DelayComponentIndex =
                IsClient ? ClientComponentsLookup.ProcessAfterDelay : ServerComponentsLookup.ProcessAfterDelay;
            return IsClient ? contexts.client.GetGroup(ClientMatcher.ProcessAfter) as IGroup<TEntity> :
                contexts.server.GetGroup(ServerMatcher.ProcessAfter) as IGroup<TEntity>;
        }

        public override ProcessState RunHandle(Contexts contexts, TEntity processEntity, float delta)
        {
            return processEntity.processAfter.handler.AfterHandle(contexts, processEntity, delta);
        }

        public override Symbol GetProcessName(TEntity processEntity)
        {
            return processEntity.processAfter.name;
        }
    }
}
