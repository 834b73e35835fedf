/*
 * Keeps each actor's MechCount equal to the number of entities it owns that carry a DropTeamSlot
 * and are not flagged DropTeamSlotBlocked. Two collectors watch for slots being added and slots
 * being blocked. When either has collected anything, Execute recounts for every Actor entity
 * through the OwnerId index and then empties both collectors.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DropTeam
{
    public class DropTeamCacheMembersCountSystem : IReactiveSystem
    {
        private readonly Contexts _contexts;
        /// <summary>
        /// The collectors only signal that something changed and their entities are never read,
        /// because the counts are rebuilt from scratch for all actors.
        /// </summary>
        private readonly ICollector<ServerEntity> _dropTeamSlots;
        private readonly ICollector<ServerEntity> _blockedDropTeamSlots;
        private readonly IGroup<ServerEntity> _players;

        public DropTeamCacheMembersCountSystem(Contexts contexts)
        {
            _contexts = contexts;
            _players = contexts.server.GetGroup(ServerMatcher.Actor);
            _dropTeamSlots = contexts.server.CreateCollector(ServerMatcher.DropTeamSlot);
            _blockedDropTeamSlots = contexts.server.CreateCollector(ServerMatcher.DropTeamSlotBlocked);
        }

        public void Activate()
        {
            _dropTeamSlots.Activate();
            _blockedDropTeamSlots.Activate();
        }

        public void Deactivate()
        {
            _dropTeamSlots.Deactivate();
            _blockedDropTeamSlots.Deactivate();
        }

        public void Clear()
        {
            _dropTeamSlots.ClearCollectedEntities();
            _blockedDropTeamSlots.ClearCollectedEntities();
        }

        public void Execute()
        {
            // An empty pair of collectors means no slot was added or blocked since the last run,
            // so the stored counts stay as they are.
            if (_dropTeamSlots.count == 0 && _blockedDropTeamSlots.count == 0)
            {
                return;
            }

            // Clear runs in the finally block, so collected entries are dropped even if counting
            // throws and do not trigger another full recount on the next Execute.
            try
            {
                UpdateMechCount();
            }
            finally
            {
                Clear();
            }
        }

        private void UpdateMechCount()
        {
            foreach (ServerEntity actorEntity in _players)
            {
                byte mechCount = 0;
                CcgActorId actorId = actorEntity.actor.ActorId;
                foreach (ServerEntity entitiesWithOwnerId in _contexts.server.GetEntitiesWithOwnerId(actorId))
                {
                    // Example: an actor owning four slot entities, one of them blocked, ends with
                    // MechCount 3. Owned entities without a DropTeamSlot are not counted.
                    if (!entitiesWithOwnerId.hasDropTeamSlot || entitiesWithOwnerId.isDropTeamSlotBlocked)
                    {
                        continue;
                    }

                    mechCount++;
                }

                actorEntity.ReplaceMechCount(mechCount);
            }
        }
    }
}
