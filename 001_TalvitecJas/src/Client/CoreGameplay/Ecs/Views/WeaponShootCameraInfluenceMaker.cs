/*
 * Turns weapon shoot events into camera influences such as shakes at the shooting character's
 * position. It subscribes as the weapon's client event handler and filters each event through a
 * chain of early returns. The chain needs a shoot event and a weapon with a parent. When
 * selfEffect is set, the local player's spawned character must be that parent. The owner's actor
 * must have a spawned character, and the parent character must not be dead. Only then is every
 * configured influence added to the camera, with one shared parameter set.
 */
using System.Collections.Generic;
using Talvitec.Jas.Client.Features.Camera;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views
{
    public class WeaponShootCameraInfluenceMaker : MonoBehaviour, IViewControllerPart, IWeaponEventsHandler
    {
        /// <summary>
        /// When true, only shots by the local player's own character move the camera.
        /// </summary>
        [SerializeField]
        private bool selfEffect = true;

        [SerializeField]
        private List<CameraInfluenceDescriptionBase> influences;

        /// <summary>
        /// Reused for every event instead of allocating a new one each time.
        /// </summary>
        private readonly InfluenceParams _influenceParams = new InfluenceParams();

        public void EmbedToEntity(Contexts contexts, ClientEntity entity)
        {
            entity.AddClientWeaponEvents(this);
        }

        public void DetachFromEntity(ClientEntity entity)
        {
            entity.RemoveClientWeaponEvents();
        }


        public void HandleEvent(Contexts contexts, EventsEntity entity)
        {
            if (!entity.hasWeaponShootEvent)
            {
                return;
            }

            var context = contexts.client;
            var weaponEntity = context.GetEntityWithEntityIdentity(entity.weaponShootEvent.weaponId);
            if (!weaponEntity.hasParent)
            {
                return;
            }

            if (selfEffect)
            {
                if (!context.hasLocalPlayer)
                {
                    return;
                }

                var playerEntity = contexts.server.GetEntityWithActor(contexts.client.localPlayer.Id);
                if (playerEntity == null || !playerEntity.hasSpawnedCharacter)
                {
                    return;
                }

                // The weapon's parent identity is matched against the local player's character
                // here and is also used below to look up the character entity.
                if (playerEntity.spawnedCharacter.CharacterId != weaponEntity.parent.Value)
                {
                    return;
                }
            }

            if (!weaponEntity.hasOwnerId)
            {
                return;
            }

            if (!contexts.server.GetEntityWithActor(weaponEntity.ownerId.Value).hasSpawnedCharacter)
            {
                return;
            }

            var characterEntity = context.GetEntityWithEntityIdentity(weaponEntity.parent.Value);
            if (characterEntity.hasDead)
            {
                return;
            }

            var position = characterEntity.position.value;


            // Reset clears values from the previous event before the two keys are added again.
            _influenceParams.Reset();
            _influenceParams.Add("clientContext", contexts);
            _influenceParams.Add("position3", position);

            // The using block disposes the parameters only after every influence has received
            // them.
            using (_influenceParams)
            {
                foreach (var influence in influences)
                {
                    context.camera.Camera.AddInfluence(influence, _influenceParams);
                }
            }
        }
    }
}
