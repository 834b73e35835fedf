/*
 * Adds camera influences when the animation of the local player's own character fires an event.
 * Embedding stores the contexts and the character entity, and detaching clears them, so events
 * that arrive while detached are ignored. Receive finds the local player's actor in the server
 * context and checks that its spawned character id matches this entity's identity. It then applies
 * the influences of every map entry whose key matches the event.
 */
using System.Collections.Generic;
using Talvitec.Jas.Client.Features.Camera;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views
{
    public class CharacterAnimationEventCameraInfluenceMaker : AnimationEventHandler, IViewControllerPart
    {
        [SerializeField] private List<EventKeyInfluenceDescription> eventNameInfluencesMap;

        private ClientEntity _characterEntity;
        private Contexts _contexts;
        
        public void EmbedToEntity(Contexts contexts, ClientEntity entity)
        {
            _contexts = contexts;
            _characterEntity = entity;
        }

        public void DetachFromEntity(ClientEntity entity)
        {
            _contexts = null;
            _characterEntity = null;
        }

        public override void Receive(string key)
        {
            if (_contexts == null)
            {
                return;
            }

            if (!_contexts.client.hasLocalPlayer)
            {
                return;
            }

            // Links the local player to their spawned character, so events from other characters'
            // animations do not move this client's camera.
            var serverWorldEntity = _contexts.server.GetEntityWithActor(_contexts.client.localPlayer.Id);
            
            if (serverWorldEntity == null || !serverWorldEntity.hasSpawnedCharacter)
            {
                return;
            }

            if (serverWorldEntity.spawnedCharacter.CharacterId != _characterEntity.entityIdentity.value)
            {
                return;
            }
            
            // Entries are not unique by key, so every entry with a matching key adds all of its
            // influences.
            foreach (var eventKeyInfluenceDescription in eventNameInfluencesMap)
            {
                if (eventKeyInfluenceDescription.key == key)
                {
                    foreach (var influanceDescription in eventKeyInfluenceDescription.influences)
                    {
                        _contexts.client.camera.Camera.AddInfluence(influanceDescription);
                    }
                }
            }
        }
 

        [System.Serializable]
        private class EventKeyInfluenceDescription
        {
            public string key;
            public List<CameraInfluenceDescriptionBase> influences;
        }
    }
}
