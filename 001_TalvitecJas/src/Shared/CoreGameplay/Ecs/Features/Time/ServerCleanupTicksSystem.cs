/*
 * Removes the ticks component from every server entity that has one, so a tick count can be acted
 * on only until this system runs.
 */
using System.Collections.Generic;
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Time
{
    public class ServerCleanupTicksSystem : IExecuteSystem
    {
        private readonly IGroup<ServerEntity> _ticksEntities;
        
        private readonly List<ServerEntity> _reusable = new List<ServerEntity>();

        public ServerCleanupTicksSystem(Contexts contexts)
        {
            _ticksEntities = contexts.server.GetGroup(ServerMatcher.Ticks);
        }

        public void Execute()
        {
            try
            {
                // The entities are copied out first because removing Ticks takes them out of the
                // group being iterated.
                foreach (var serverEntity in _ticksEntities)
                {
                    _reusable.Add(serverEntity);
                }

                foreach (var serverEntity in _reusable)
                {
                    serverEntity.RemoveTicks();
                }
            }
            finally
            {
                // Cleared in finally so that an exception during removal does not leave stale
                // entities in the list for the next run.
                _reusable.Clear();
            }
        }
    }
}
