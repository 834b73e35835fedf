/*
 * Client component holding a handler that the boss death system calls when the death sequence
 * starts.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.WarningZone
{
    [Client]
    public class BossDeathCleanUpComponent : IComponent
    {
        public IBossDeathCleanUp handler;
    }
}
