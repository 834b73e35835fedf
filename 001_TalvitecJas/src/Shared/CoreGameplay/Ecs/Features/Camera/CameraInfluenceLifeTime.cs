/*
 * Client component that holds one float time value for a camera influence.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera
{
    [Client]
    public class CameraInfluenceLifeTime : IComponent
    {
        public float Time;
    }
}
