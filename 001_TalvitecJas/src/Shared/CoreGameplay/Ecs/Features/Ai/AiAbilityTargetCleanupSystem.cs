/*
 * Removes the AiAbilityTarget component from every client entity that has it on each cleanup pass,
 * so a target set during a tick does not carry over into the next one.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.Utils;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai
{
    public class AiAbilityTargetCleanupSystem : ICleanupSystem
    {
        private readonly IGroup<ClientEntity> _entities;
        private readonly List<ClientEntity> _iter;

        public AiAbilityTargetCleanupSystem(Contexts contexts)
        {
            _entities = contexts.client.GetGroup(ClientMatcher.AiAbilityTarget);
            _iter = new List<ClientEntity>();
        }

        public void Cleanup()
        {
            // With an empty group there is nothing to remove, so the walk is skipped.
            if (_entities.count == 0)
            {
                return;
            }

            // Removing the component drops the entity from _entities, so the loop goes through the
            // reusable _iter list rather than the live group.
            foreach (ClientEntity entity in _entities.IterateOver(_iter))
            {
                entity.RemoveAiAbilityTarget();
            }
        }
    }
}
