/*
 * Unique client component that holds the single ICamera used by the camera systems.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera
{
    [Client]
    [Unique]
    public class CameraComponent : IComponent
    {
        public ICamera Camera;
    }
}
