/*
 * Wraps the camera's attribute container as one step in CameraController's per-frame process list,
 * passing it each frame's delta time alongside the input and behaviour steps.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera;

namespace Talvitec.Jas.Client.Features.Camera
{
    public class AttributeContainerCameraExecuteProcess : ICameraExecuteProcess
    {
        private readonly IAttributeContainer _attributeContainer;

        public AttributeContainerCameraExecuteProcess(IAttributeContainer attributeContainer)
        {
            _attributeContainer = attributeContainer;
        }

        public void Execute(float deltaTime)
        {
            _attributeContainer.Execute(deltaTime);
        }
    }
}
