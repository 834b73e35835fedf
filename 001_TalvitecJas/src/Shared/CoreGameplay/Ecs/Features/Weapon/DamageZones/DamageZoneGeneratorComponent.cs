/*
 * Auto-replicated generator settings for a damage zone, present in the client, server and meta
 * contexts.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones
{
    [Client, Server, Meta]
    public class DamageZoneGeneratorComponent : AutoReplicationBase
    {
        /// <summary>
        /// Used as the asset of the zone entity that CreateDamageZone builds.
        /// </summary>
        public StringField asset;
        public FloatField zoneHeight;
        public FloatField zoneRadius;
        public BoolField zoneToGroundCenterPoint;
        /// <summary>
        /// Passed to DestroyAfter when the zone entity is created.
        /// </summary>
        public FloatField lifeTime;

        public DamageZoneGeneratorComponent()
        {
            asset = String();
            zoneHeight = Float();
            zoneRadius = Float();
            zoneToGroundCenterPoint = Bool();
            lifeTime = Float();
        }
    }
}
