/*
 * Client component holding a single float gravity value for an entity.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics
{
    [Client]
    public class GravityComponent : IComponent
    {
        public float Value;
    }
}
