/*
 * Flag component in both contexts, set each frame by the server targeting system and shown by the
 * client.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossTargeting
{
    [Client,Server]
    public class TargetedByBossComponent : BoolRIComponentBase<TargetedByBossComponent>
    {
    }
}
