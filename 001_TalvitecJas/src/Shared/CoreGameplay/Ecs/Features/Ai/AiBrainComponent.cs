/*
 * Replicated component carrying the actor id of the AI brain's owner, serialized as a single int;
 * copy and equality look only at that id.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai
{
    [Client]
    [Server]
    public class AiBrainComponent : IReplicationComponent, IComponent
    {
        public CcgActorId ownerId;

        /// <summary>
        /// Reads exactly one int, matching what WriteTo writes.
        /// </summary>
        public void ReadFrom(IDataReader reader)
        {
            var rawOwnerId = reader.ReadInt();
            ownerId = CcgActorId.ValueOf(rawOwnerId);
        }

        public void WriteTo(IDataWriter writer)
        {
            writer.WriteInt(ownerId.Value);
        }

        /// <summary>
        /// The argument must be an AiBrainComponent, otherwise the cast throws
        /// InvalidCastException; the same holds for EqualsTo.
        /// </summary>
        public void CopyTo(IReplicationComponent component)
        {
            ((AiBrainComponent) component).ownerId = ownerId;
        }

        public bool EqualsTo(IReplicationComponent component)
        {
            return ((AiBrainComponent) component).ownerId.Equals(ownerId);
        }
    }
}
