/*
 * Client component holding an entity's maximum lateral speed as a float.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics
{
    [Client]
    public class MaxLateralSpeedComponent : IComponent
    {
        public float Value;
    }
}
