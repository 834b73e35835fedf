/*
 * Client marker component with no data; only its presence on an entity matters.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage
{
    [Client]
    public class ShootResetComponent : IComponent
    {
    }
}
