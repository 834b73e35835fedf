/*
 * Links a weapon's ability guideline to the local player's character. `EmbedToEntity` acts only
 * for entities whose owner is the local player. It starts a coroutine that checks every frame
 * until the player's transport server entity has a spawned character. It then adds the first
 * `IAbilityGuideline` found on this object or its children as the character's `AbilityGuideline`.
 * `DetachFromEntity` stops a pending coroutine and, if the component was added, removes it from
 * the currently spawned character.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Guidelines;
using System.Collections;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Features.Abilities.Guidelines
{
    public class WeaponAbilityGuidelineRegistrator : MonoBehaviour, IViewControllerPart
    {
        private Contexts _contexts;
        private bool _isComponentAdded;
        private Coroutine _registrationCoroutine;

        public void EmbedToEntity(Contexts contexts, ClientEntity entity)
        {
            _contexts = contexts;
            // For entities not owned by the local player, only `_contexts` is stored and no
            // coroutine starts.
            if (!entity.hasOwnerId || entity.ownerId.Value != _contexts.client.localPlayer.Id)
            {
                return;
            }

            // The coroutine runs up to its first `yield` inside `StartCoroutine`. If the character
            // is already spawned, registration finishes before this call returns.
            _registrationCoroutine = StartCoroutine(AddGuidelineCoroutine());
        }

        public void DetachFromEntity(ClientEntity entity)
        {
            if (_registrationCoroutine != null)
            {
                StopCoroutine(_registrationCoroutine);
            }

            if (_isComponentAdded)
            {
                // The character is looked up again, so the component is removed from whichever
                // character is spawned now.
                var ownerClientTransportServerEntity = _contexts.server.GetEntityWithActor(_contexts.client.localPlayer.Id);
                if (ownerClientTransportServerEntity.hasSpawnedCharacter)
                {
                    var ownerClientTransportEntity = _contexts.client.GetEntityWithEntityIdentity(ownerClientTransportServerEntity.spawnedCharacter.CharacterId);
                    if (ownerClientTransportEntity.hasAbilityGuideline)
                    {
                        ownerClientTransportEntity.RemoveAbilityGuideline();
                    }
                }
                _isComponentAdded = false;
            }
            _contexts = null;
        }

        private IAbilityGuideline GetView() => GetComponentInChildren<IAbilityGuideline>();

        private IEnumerator AddGuidelineCoroutine()
        {
            // The transport server entity is fetched once; only its `hasSpawnedCharacter` flag is
            // checked on each following frame.
            var ownerClientTransportServerEntity = _contexts.server.GetEntityWithActor(_contexts.client.localPlayer.Id);
            while (!ownerClientTransportServerEntity.hasSpawnedCharacter)
            {
                yield return null;
            }

            var ownerClientTransportEntity = _contexts.client.GetEntityWithEntityIdentity(ownerClientTransportServerEntity.spawnedCharacter.CharacterId);
            ownerClientTransportEntity.AddAbilityGuideline(GetView());
            // Set only after the add, so `DetachFromEntity` removes the component only when this
            // object added it.
            _isComponentAdded = true;
            _registrationCoroutine = null;
        }
    }
}
