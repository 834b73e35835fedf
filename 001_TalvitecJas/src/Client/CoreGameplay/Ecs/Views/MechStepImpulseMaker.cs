/*
 * Turns leg IK step-on events into an area camera shake. It creates an event entity with a DoTween
 * AoE shake impulse built from the min and max configs, the radius and the step position. With
 * selfEffect set, only steps made by the local player's spawned character produce a shake.
 * Step-off events do nothing.
 */
using Talvitec.Jas.Client.Features.Camera;
using Talvitec.Jas.Shared.CoreGameplay;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views
{
    public class MechStepImpulseMaker : MonoBehaviour, IHybridLegIKStepEventHandler
    {
        [SerializeField] 
        private bool selfEffect = true;
        [SerializeField] 
        private float radius = 10f;
        
        [SerializeField] 
        private DoTweenPositionShakeConfig min;
        [SerializeField] 
        private DoTweenPositionShakeConfig max;
        
        public void StepOffHandle(Contexts contexts, ClientEntity entity, Vector3 position, GameObject go, float force)
        {
        }
        
        public void StepOnHandle(Contexts contexts, ClientEntity entity, Vector3 position, GameObject go, float force)
        {
            // With selfEffect off, every character's steps create a shake.
            if (selfEffect && !IsLocalPlayerCharacter(contexts, entity.entityIdentity.value))
            {
                return;
            }
            
            contexts.events.CreateEntity().AddDoTweenAoeShakeImpulse(min.data, max.data, radius, position);
        }
        
        private bool IsLocalPlayerCharacter(Contexts contexts, CcgEntityId entityId)
        {
            if (!contexts.client.hasLocalPlayer)
            {
                return false;
            }
            
            // The local player's actor is found in the server context. The result is true only
            // when that actor's spawned character id equals the stepping entity's identity.
            var local = contexts.server.GetEntityWithActor(contexts.client.localPlayer.Id);
            if (local == null || !local.hasSpawnedCharacter)
            {
                return false;
            }
            
            return local.spawnedCharacter.CharacterId == entityId;
        }
    }
}
