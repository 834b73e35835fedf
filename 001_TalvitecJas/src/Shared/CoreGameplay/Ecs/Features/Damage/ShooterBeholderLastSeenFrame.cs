/*
 * Replicated server component holding one frame number, which the projectile hit system raises to
 * the highest client frame seen in a shooter's hit reports.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage
{
    [Server]
    public class ShooterBeholderLastSeenFrame : IReplicationComponent
    {
        public uint value;

        public void ReadFrom(IDataReader reader) =>
            value = reader.ReadUInt();

        public void WriteTo(IDataWriter writer) =>
            writer.WriteUInt(value);

        public void CopyTo(IReplicationComponent component) =>
            ((ShooterBeholderLastSeenFrame)component).value = value;

        /// <summary>
        /// Equality compares only the frame value, and the cast expects the other component to be
        /// the same type.
        /// </summary>
        public bool EqualsTo(IReplicationComponent component) =>
            ((ShooterBeholderLastSeenFrame)component).value == value;
    }
}
