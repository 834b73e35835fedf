/*
 * Auto-replicated server state of a boss death: the game time it died and the settings id used to
 * look up its death sequence.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss
{
    [Server]
    public class BossDeathStateServerComponent : AutoReplicationBase
    {
        public FloatField timeOfDeath;
        public StringField settingsId;

        public BossDeathStateServerComponent()
        {
            timeOfDeath = Float();
            settingsId = String();
        }
    }
}
