/*
 * Activation rule that emits a single area shake impulse event at the ability owner's position
 * instead of creating influences.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.Features.Camera
{
    public class ImpulseActivationBehaviour : InfluenceActivationBehaviour
    {
        [SerializeField]
        private float radius = 10;
        
        [SerializeField]
        private DoTweenPositionShakeConfig min;
        
        [SerializeField]
        private DoTweenPositionShakeConfig max;
        
        public override void Handle(Contexts contexts, ServerEntity serverAbility, ClientEntity clientAbility)
        {
            // The ability's parent identity locates the owner entity, whose position becomes the
            // impulse origin.
            var parentId = clientAbility.parent.Value;
            var parent = contexts.client.GetEntityWithEntityIdentity(parentId);
            var startPosition = parent.position.value;
            contexts.events.CreateEntity().AddDoTweenAoeShakeImpulse(min.data, max.data, radius, startPosition);
        }
    }
}
