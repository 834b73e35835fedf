/*
 * Drives the camera's field of view directly on the prioritized "fov" channel. Before a removal
 * request it eases toward the configured value by the enter curve at Time. After one it eases back
 * toward the "fov" attribute by the exit curve at the time since the request.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera;
using UnityEngine;

namespace Talvitec.Jas.Client.Features.Camera.Attributes
{
    public class FovCameraInfluence : BaseInfluence, IPrioritizedCameraInfluence
    {
        private readonly FovCameraInfluenceDescription _description;
        
        public FovCameraInfluence(FovCameraInfluenceDescription description)
        {
            _description = description;
            Priority = description.Priority;
        }

        public override string AttributeInfluence => "fov";
        public int Priority { get; }

        protected override void CustomExecute()
        {
            base.CustomExecute();

            var current = CameraReferences.camera.fieldOfView;
            if (RemoveProcess)
            {
                var fov = AttributeContainer.GetAttributeValue<FloatAttribute>("fov");
                float t = _description.exitBehaviour.Evaluate(TimeFromRemoveRequest);
                // With current 60, target 80, curve 5 and DeltaTime 0.02, the factor is 0.1 and
                // the new value 62.
                var lerp = Mathf.Lerp(current, fov.Value, t * DeltaTime);
                CameraReferences.camera.fieldOfView = lerp;

                // Within 0.01 it snaps exactly onto the attribute value and completes.
                if (Mathf.Abs(lerp - fov.Value) < 0.01f)
                {
                    CameraReferences.camera.fieldOfView = fov.Value;
                    Completed = true;
                }
            }
            else
            {
                float t = _description.enterBehaviour.Evaluate(Time);
                CameraReferences.camera.fieldOfView = Mathf.Lerp(current, _description.value, t * DeltaTime);
            }
        }
    }
}
