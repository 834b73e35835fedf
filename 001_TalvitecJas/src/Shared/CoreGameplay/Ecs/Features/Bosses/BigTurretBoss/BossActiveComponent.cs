/*
 * Replicated flag that the server sets once a boss's activation time is reached.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss
{
    [Client]
    [Server]
    public class BossActiveComponent : BoolRIComponentBase<BossActiveComponent>
    {
        
    }
}
