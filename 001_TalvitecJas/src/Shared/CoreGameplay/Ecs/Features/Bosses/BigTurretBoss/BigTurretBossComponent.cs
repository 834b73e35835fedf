/*
 * Holds the boss's static settings in one auto-replicated component that exists in the client,
 * server and meta contexts. The same data is filled at load on the meta entity, copied by CopyTo
 * onto the server entity, and copied again onto the client entity.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss
{
    [Client]
    [Server]
    [Meta]
    public class BigTurretBossComponent : AutoReplicationBase, IAutoReplicationMarker
    {
        public StringField modelAssetName;
        public StringField aiAssetName;
        public Vector3Field initialPosition;
        public Vector3Field initialDirection;
        /// <summary>
        /// The server uses this as both starting health and max health.
        /// </summary>
        public UintField hitPoints;
        public FloatField hitPointsRegenerateTickTime;
        public UintField hitPointsRegeneratePerTick;
        /// <summary>
        /// Sizes both the regeneration segments and the per-segment reward ownership list on the
        /// server.
        /// </summary>
        public UintField regenerationSegments;
        public UintField scoreForDamage;
        public UintField scoreForKill;

        public StringField name;
        
        /// <summary>
        /// Each field object comes from a base class factory. A field added to the class needs a
        /// matching line here, or it stays null.
        /// </summary>
        public BigTurretBossComponent()
        {
            modelAssetName = String();
            aiAssetName = String();
            initialPosition = Vector3();
            initialDirection = Vector3();
            hitPoints = Uint();
            hitPointsRegenerateTickTime = Float();
            hitPointsRegeneratePerTick = Uint();
            regenerationSegments = Uint();
            scoreForDamage = Uint();
            scoreForKill = Uint();
            name = String();
        }
    }
}
