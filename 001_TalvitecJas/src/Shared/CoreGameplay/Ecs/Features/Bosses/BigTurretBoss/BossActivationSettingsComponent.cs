/*
 * Meta-only activation time in seconds from level start. It is filled at load from
 * BossActivationDescription and compared with game time on the server.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss
{
    [Meta]
    public class BossActivationSettingsComponent : AutoReplicationBase
    {
        public FloatField activationTime;
        
        public BossActivationSettingsComponent()
        {
            activationTime = Float();
        }
    }
}
