/*
 * Turns dead characters in the server context into kill events in the events context, one per
 * victim identity. Each frame it scans entities that are both character and dead, skips any with
 * no recorded killer, and emits a kill event holding the killer, the victim's owner and the victim
 * identity.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;

namespace Talvitec.Jas.Client.CoreGameplay.Features.Events
{
    public class ClientKillCharacterEventSystem : IExecuteSystem
    {
        private readonly Contexts _contexts;
        
        private readonly IGroup<ServerEntity> _deadCharacters;
        
        /// <summary>
        /// Identities already reported, so a victim that stays dead over many frames yields only
        /// one event.
        /// </summary>
        private readonly HashSet<CcgEntityId> _killHistory = new HashSet<CcgEntityId>();

        public ClientKillCharacterEventSystem(Contexts contexts)
        {
            _contexts = contexts;
            _deadCharacters = _contexts.server.GetGroup(ServerMatcher.AllOf(ServerMatcher.Character, ServerMatcher.Dead));
        }

        public void Execute()
        {
            foreach (var deadCharacter in _deadCharacters)
            {
                if (!deadCharacter.dead.killerId.TryGet(out var killerId))
                    continue;
                
                var identityComponent = deadCharacter.entityIdentity;
                if (_killHistory.Add(identityComponent.value))
                    _contexts.events.CreateEntity().AddKillEvent(killerId, deadCharacter.ownerId.Value, identityComponent.value);
            }
        }
    }
}
