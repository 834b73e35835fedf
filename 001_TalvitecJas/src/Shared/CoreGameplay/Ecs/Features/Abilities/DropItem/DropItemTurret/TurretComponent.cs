/*
 * Replicated component that marks an entity as a turret and holds its asset name. It writes, reads
 * and copies only that one string, and it carries the auto-replication marker interface.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemTurret
{
    [Client]
    [Server]
    public class TurretComponent :
        ReplicationImmutableComponentBase<TurretComponent>,
        IAutoReplicationMarker
    {
        public string assetName;

        public override void ReadFrom(IDataReader reader)
        {
            assetName = reader.ReadString();
        }

        public override void WriteTo(IDataWriter writer)
        {
            writer.WriteString(assetName);
        }

        public override void CopyTo(TurretComponent component)
        {
            component.assetName = assetName;
        }
    }
}
