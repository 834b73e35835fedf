/*
 * Client-side component holding the steer angle of a vehicle's wheels.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Vehicles
{
    [Client]
    public class VehicleWheelsSteerAngleComponent : IComponent
    {
        public float Value;
    }
}
