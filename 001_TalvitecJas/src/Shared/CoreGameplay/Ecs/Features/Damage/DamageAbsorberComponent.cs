/*
 * Replicated component for client and server that links an absorber to the id of the entity it
 * defends, with an integer priority. The EntityIndex on defendId lets absorbers be looked up by
 * the defended id. On the wire, the uint id comes first and the int priority second. CopyTo and
 * EqualsTo cast their argument, so passing any other component type throws InvalidCastException.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage
{
    [Client, Server]
    public class DamageAbsorberComponent : Replication.IReplicationComponent
    {
        [EntityIndex]
        public CcgEntityId defendId;

        public int priority;

        public void ReadFrom(IDataReader reader)
        {
            // Fields are read in the same order WriteTo writes them; changing one side alone would
            // misread the stream.
            defendId = CcgEntityId.ValueOf(reader.ReadUInt());
            priority = reader.ReadInt();
        }

        public void WriteTo(IDataWriter writer)
        {
            writer.WriteUInt(defendId.Value);
            writer.WriteInt(priority);
        }

        public void CopyTo(IReplicationComponent component)
        {
            var concrete = (DamageAbsorberComponent) component;
            concrete.defendId = defendId;
            concrete.priority = priority;
        }

        public bool EqualsTo(IReplicationComponent component)
        {
            var concrete = (DamageAbsorberComponent) component;
            return concrete.defendId.Equals(defendId)
                   && concrete.priority == priority;
        }
    }
}
