/*
 * Holds the crosshair's screen position, written by AimPointMoveSystem and read by
 * AimRenderCrosshairSystem.
 */
using Entitas;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming
{

    [Client]
    public class AimCrosshairComponent : IComponent
    {
        public Vector3 position;
    }
}
