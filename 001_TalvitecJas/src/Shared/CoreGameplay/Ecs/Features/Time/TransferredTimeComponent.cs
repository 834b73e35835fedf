/*
 * Client-only component holding a float number of seconds, with no logic.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Time
{
    [Client]
    public class TransferredTimeComponent : IComponent
    {
        public float seconds;
    }
}
