/*
 * On the client, switches a character into the transport-mode physics movement on the frame its
 * transport-mode ability activates.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.TransportMode
{
    public class ClientTransportModeAbilityOnActivateSystem : IExecuteSystem
    {
        private readonly ClientContext _client;
        private readonly IGroup<ClientEntity> _activatedAbilities;

        public ClientTransportModeAbilityOnActivateSystem(Contexts contexts)
        {
            _client = contexts.client;
            _activatedAbilities = _client.GetGroup(ClientMatcher.AllOf(ClientMatcher.TransportModeAbility,
                ClientMatcher.ActivatedInThisFrame));
        }

        public void Execute()
        {
            foreach (var ability in _activatedAbilities)
            {
                // The ability's parent holds the owning character's entity identity. A character
                // that is not present in the client context is skipped silently.
                var characterId = ability.parent.Value;
                var character = _client.GetEntityWithEntityIdentity(characterId);
                if (character != null)
                {
                    character.ReplacePhysicsMoveBehaviour(PhysicsMoveBehaviourKind.TransportMode);
                    
                    // The cast expects the behaviour collection's TransportMode entry to be a
                    // TransportModeAbilityMoveBehavior; any other type throws
                    // InvalidCastException.
                    var transportMode = (TransportModeAbilityMoveBehavior) character.physicsMoveBehaviourCollection
                        .behaviours[PhysicsMoveBehaviourKind.TransportMode];
                    transportMode.UpdateReverseState(character);
                }
            }
        }
    }
}
