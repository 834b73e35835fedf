/*
 * Server counterpart of the client flag cleanup. It runs as an execute system, so where it sits in
 * the execute order decides when flags set by Deactivate are cleared. Each group is copied into
 * the shared list before removal, because removing the component takes the entity out of the
 * group. The list is cleared between the two passes.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation
{
    using System.Collections.Generic;
    using Entitas;

    public class ServerCleanupJustActivatedFlagSystem : IExecuteSystem
	{
		private readonly IGroup<ServerEntity> _justActivatedEntities;
        private readonly IGroup<ServerEntity> _justDeactivatedEntities;
		private readonly List<ServerEntity> _temp = new List<ServerEntity>();

        public ServerCleanupJustActivatedFlagSystem(Contexts contexts)
        {
            _justActivatedEntities = contexts.server.GetGroup(ServerMatcher.ActivatedInThisFrame);
            _justDeactivatedEntities = contexts.server.GetGroup(ServerMatcher.DeactivatedInThisFrame);
        }

        public void Execute()
		{
			CleanupActivations();
			CleanupDeactivations();
		}

        private void CleanupActivations()
        {
            foreach (var entity in _justActivatedEntities)
            {
                _temp.Add(entity);
            }

            foreach (var entity in _temp)
            {
                if (entity.hasActivatedInThisFrame)
                {
                    entity.RemoveActivatedInThisFrame();
                }
            }

            _temp.Clear();
        }

        private void CleanupDeactivations()
        {
            foreach (var entity in _justDeactivatedEntities)
            {
                _temp.Add(entity);
            }

            foreach (var entity in _temp)
            {
                entity.RemoveDeactivatedInThisFrame();
            }

            _temp.Clear();
        }
    }
}
