/*
 * Client component that holds the ICameraTargetView whose pivot and watch settings the camera
 * uses.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera
{
    [Client]
    public class CameraTargetComponent : IComponent
    {
        public ICameraTargetView view;
    }
}
