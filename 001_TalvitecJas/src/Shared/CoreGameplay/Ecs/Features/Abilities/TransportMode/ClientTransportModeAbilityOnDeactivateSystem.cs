/*
 * On the client, takes away the character's physics move behaviour on the frame its transport-mode
 * ability deactivates.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.TransportMode
{
    public class ClientTransportModeAbilityOnDeactivateSystem : IExecuteSystem
    {
        private readonly ClientContext _client;
        private readonly IGroup<ClientEntity> _activatedAbilities;

        public ClientTransportModeAbilityOnDeactivateSystem(Contexts contexts)
        {
            _client = contexts.client;
            _activatedAbilities = _client.GetGroup(ClientMatcher.AllOf(ClientMatcher.TransportModeAbility,
                ClientMatcher.DeactivatedInThisFrame));
        }

        public void Execute()
        {
            foreach (var ability in _activatedAbilities)
            {
                var characterId = ability.parent.Value;
                var character = _client.GetEntityWithEntityIdentity(characterId);
                // Entitas throws when removing a component the entity lacks, hence the check.
                // Whatever behaviour kind is present is removed, not only TransportMode.
                if (character != null && character.hasPhysicsMoveBehaviour)
                {
                    character.RemovePhysicsMoveBehaviour();
                }
            }
        }
    }
}
