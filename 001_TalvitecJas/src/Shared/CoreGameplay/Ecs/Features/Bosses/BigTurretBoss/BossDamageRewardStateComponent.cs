/*
 * Server-only list with one entry per health segment, holding the owning team id. Spawning fills
 * every entry with Team.None.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss
{
    [Server]
    public class BossDamageRewardStateComponent : AutoReplicationBase
    {
        public ListOfInt teamSegmentOwnership;

        public BossDamageRewardStateComponent() 
        {
            teamSegmentOwnership = ListOfInt();
        }
    }
}
