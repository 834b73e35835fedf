/*
 * Resolves the victim of each kill event in the server context. It returns at once when there are
 * no kill events, and otherwise looks each victim up through the entity-identity index, passing
 * over victims that are gone or carry no character component.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Character;

namespace Talvitec.Jas.Client.CoreGameplay.Features.ManageMemory
{
    public class UnloadRobotsFromMemorySystem : IExecuteSystem
    {
        private readonly Contexts _contexts;
        private readonly IGroup<EventsEntity> _killEvents;
        private readonly IGroup<ServerEntity> _aliveCharacters;

        public UnloadRobotsFromMemorySystem(Contexts contexts)
        {
            _contexts = contexts;
            _killEvents = _contexts.events.GetGroup(EventsMatcher.KillEvent);
            _aliveCharacters = _contexts.server.GetGroup(ServerMatcher
                .AllOf(ServerMatcher.Character)
                .NoneOf(ServerMatcher.Dead));
        }

        public void Execute()
        {
            if (_killEvents.count == 0)
                return;

            foreach (var eventEntity in _killEvents)
            {
                var killEvent = eventEntity.killEvent;
                // GetEntityWithEntityIdentity returns null when no server entity has that
                // identity, hence the null check.
                var serverEntity = _contexts.server.GetEntityWithEntityIdentity(killEvent.victimEntity);
                if (serverEntity == null || !serverEntity.hasCharacter)
                    continue;
            }
        }
    }
}
