/*
 * Client components: one holds an unsigned frame number, the other is a marker with no data.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage
{
    [Client]
    public class ShootBeholderFrameComponent : IComponent
    {
        public uint value;
    }

    [Client]
    public class ShootBeholderFrameResetComponent : IComponent
    {
    }
}
