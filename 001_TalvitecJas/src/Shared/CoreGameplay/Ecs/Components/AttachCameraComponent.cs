/*
 * Marker component with no data; its presence alone flags the entity.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components
{
    public class AttachCameraComponent : IComponent
    {
    }
}
