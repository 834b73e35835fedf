/*
 * Replicated server component that gives a beacon a uint id, held in a primary entity index so
 * each id maps to at most one entity; it serializes, copies and compares only that id.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;
using Entitas.CodeGeneration.Attributes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Beacons
{
    [Meta, Server]
    public class BeaconComponent : IReplicationComponent
    {
        [PrimaryEntityIndex]
        public uint id;

        public void ReadFrom(IDataReader reader)
        {
            id = reader.ReadUInt();
        }

        public void WriteTo(IDataWriter writer)
        {
            writer.WriteUInt(id);
        }

        /// <summary>
        /// The argument is cast directly, so passing any other component type throws
        /// InvalidCastException.
        /// </summary>
        public void CopyTo(IReplicationComponent component)
        {
            ((BeaconComponent) component).id = id;
        }

        public bool EqualsTo(IReplicationComponent component)
        {
            return ((BeaconComponent) component).id.Equals(id);
        }
    }
}
