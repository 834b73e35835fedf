/*
 * One camera effect on a named attribute. It is set up with an attribute container and camera
 * references, given time and delta, executed, and it reports Completed; RemoveRequest asks for its
 * removal.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera {
    public interface ICameraInfluence {
        string AttributeInfluence { get; }

        bool Completed { get; }

        void Setup(IAttributeContainer attributeContainer, CameraReferences cameraReferences);

        void Execute();

        void SetTime(float time, float deltaTime);

        void RemoveRequest();
    }
}
