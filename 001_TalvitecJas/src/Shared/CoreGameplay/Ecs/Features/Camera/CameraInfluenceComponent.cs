/*
 * Client component that tags an entity with an integer camera influence id.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera
{
    [Client]
    public class CameraInfluenceComponent : IComponent
    {
        public int Id;
    }
}
