/*
 * Client-only seconds since the last shot, reset by each shot and grown while timeouts run.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon
{
    [Client]
    public class TimeSinceLastShot : IComponent
    {
        public float seconds;
    }
}
