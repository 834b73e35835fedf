/*
 * Turns animation event keys into camera shake impulses. For each configured entry whose key
 * matches, it creates an event entity with the minimum and maximum shake data, a radius and the
 * current position of the pivot transform. Entries marked selfEffect fire only when the animated
 * character is the local player's spawned character. Other entries fire for any character.
 * Contexts are set while embedded and cleared on detach, and Receive does nothing while they are
 * unset.
 */
using System.Collections.Generic;
using Talvitec.Jas.Client.Features.Camera;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views
{
    public class CharacterAnimationEventImpulseMaker : AnimationEventHandler, IViewControllerPart
    {
        [SerializeField] private List<EventKeyShakeConfig> eventsShakeDescriptions;

        private Contexts _contexts;
        private ClientEntity _characterEntity;

        public override void Receive(string key)
        {
            if (_contexts == null)
            {
                return;
            }

            foreach (var shakeDescription in eventsShakeDescriptions)
            {
                // The loop uses continue rather than return, so a skipped entry does not stop
                // later entries with the same key.
                if (shakeDescription.key != key)
                {
                    continue;
                }

                if (shakeDescription.selfEffect)
                {
                    if (!_contexts.client.hasLocalPlayer)
                    {
                        continue;
                    }

                    var worldEntity = _contexts.server.GetEntityWithActor(_contexts.client.localPlayer.Id);

                    if (worldEntity == null || !worldEntity.hasSpawnedCharacter ||
                        worldEntity.spawnedCharacter.CharacterId != _characterEntity.entityIdentity.value)
                    {
                        continue;
                    }
                }

                // The pivot's position is read when the event fires, so the impulse starts
                // wherever the pivot is at that moment.
                _contexts.events.CreateEntity().AddDoTweenAoeShakeImpulse
                (
                    shakeDescription.min.data,
                    shakeDescription.max.data,
                    shakeDescription.radius,
                    shakeDescription.pivotImpulsePosition.position
                );
            }
        }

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

        [System.Serializable]
        private class EventKeyShakeConfig
        {
            public string key;
            /// <summary>
            /// Defaults to 30 and is passed through unchanged as the impulse radius.
            /// </summary>
            public float radius = 30f;
            public bool selfEffect = true;
            public Transform pivotImpulsePosition;
            public DoTweenPositionShakeConfig min;
            public DoTweenPositionShakeConfig max;
        }
    }
}
