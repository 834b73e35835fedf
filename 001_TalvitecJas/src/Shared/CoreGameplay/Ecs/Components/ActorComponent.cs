/*
 * Replicates an actor id attached to an entity, indexed so each id maps to at most one entity;
 * reading, writing, copying and comparing all go through the single int value.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components {
    [Client, Server]
    public class ActorComponent : IReplicationComponent, IAutoReplicationMarker {
        [PrimaryEntityIndex]
        public CcgActorId ActorId;

        public void ReadFrom(IDataReader reader) {
            var actorId = reader.ReadInt();
            // Keeps the existing id object when the received int matches it, and builds a new one
            // only when it is absent or differs.
            if (ActorId == null || ActorId.Value != actorId) {
                ActorId = CcgActorId.ValueOf(actorId);
            }
        }

        public void WriteTo(IDataWriter writer) {
            writer.WriteInt(ActorId.Value);
        }

        public void CopyTo(IReplicationComponent component) {
            ((ActorComponent)component).ActorId = ActorId;
        }

        public bool EqualsTo(IReplicationComponent component) {
            return ((ActorComponent)component).ActorId.Equals(ActorId);
        }
    }
}
