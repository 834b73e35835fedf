using Entitas.CodeGeneration.Attributes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment
{
    /// <summary>
    /// A dynamic environment object by its scene id: its clock runs at timeScale, from the start
    /// when activeOnStart is set. Loaded as meta data and replicated from the server.
    /// </summary>
    [Meta]
    [Server]
    [Client]
    public class DynamicEnvironmentComponent : ReplicationComponentBase<DynamicEnvironmentComponent>, IAutoReplicationMarker
    {
        [PrimaryEntityIndex]
        public string id;
        public float timeScale;
        public bool activeOnStart;

        public override void ReadFrom(IDataReader reader)
        {
            id = reader.ReadString();
            timeScale = reader.ReadFloat();
            activeOnStart = reader.ReadBool();
        }

        public override void WriteTo(IDataWriter writer)
        {
            writer.WriteString(id);
            writer.WriteFloat(timeScale);
            writer.WriteBool(activeOnStart);
        }

        public override void CopyTo(DynamicEnvironmentComponent component)
        {
            component.id = id;
            component.timeScale = timeScale;
            component.activeOnStart = activeOnStart;
        }

        public override bool EqualsTo(DynamicEnvironmentComponent component)
        {
            return component.id == id
                   && component.timeScale == timeScale
                   && component.activeOnStart == activeOnStart;
        }
    }
}
