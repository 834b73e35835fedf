/*
 * Emits one area shake impulse as an event entity at a given position and finishes at once.
 * CustomEnter and CustomExecute run in the same first Execute, so the entity is created and
 * Completed is set in that single frame, and the container drops the influence on its next
 * Execute.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera;
using UnityEngine;

namespace Talvitec.Jas.Client.Features.Camera.Attributes
{
    public class CreateImpulseCameraInfluence : BaseInfluence
    {
        private readonly Contexts _contexts;
        private readonly CreateImpulseCameraInfluenceDescription _description;
        private readonly Vector3 _position;

        public CreateImpulseCameraInfluence(CreateImpulseCameraInfluenceDescription description, InfluenceParams data)
        {
            _description = description;
            // Both values are read from the params by key once, at construction.
            _contexts = data.Get<Contexts>("clientContext");
            _position = data.Get<Vector3>("position3");
        }
        
        public override string AttributeInfluence => "shake";

        protected override void CustomExecute()
        {
            Completed = true;
        }

        protected override void CustomEnter()
        {
            base.CustomEnter();
            
            _contexts.events
                     .CreateEntity()
                     .AddDoTweenAoeShakeImpulse(
                       _description.min.data,
                       _description.max.data,
                       _description.radius,
                       _position);
        }
    }
}
