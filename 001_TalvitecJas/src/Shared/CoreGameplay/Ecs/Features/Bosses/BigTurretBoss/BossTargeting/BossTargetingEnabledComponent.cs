/*
 * Flag component in both server and client contexts; the server targeting system skips bosses that
 * lack it.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossTargeting
{
    [Server, Client]
    public class BossTargetingEnabledComponent: BoolRIComponentBase<BossTargetingEnabledComponent>
    {
    }
}
