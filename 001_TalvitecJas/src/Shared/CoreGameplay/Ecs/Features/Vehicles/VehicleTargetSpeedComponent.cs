/*
 * Client-side component holding a vehicle's target speed as one float.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Vehicles
{
    [Client]
    public class VehicleTargetSpeedComponent : IComponent
    {
        public float Value;
    }
}
