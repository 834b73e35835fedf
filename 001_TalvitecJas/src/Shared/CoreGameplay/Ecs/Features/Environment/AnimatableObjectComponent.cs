/*
 * Component holding an animatable object's string id, present in the meta, server and client
 * contexts. For replication it writes and reads that single string, copies it, and compares by
 * string equality. EntityIndex on id produces the GetEntitiesWithAnimatableObject lookup that the
 * client spawn system uses.
 */
using Entitas.CodeGeneration.Attributes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment
{
    /// <summary>
    /// An animatable scene object by its id. Loaded as meta data and replicated from the server.
    /// </summary>
    [Meta]
    [Server]
    [Client]
    public class AnimatableObjectComponent : ReplicationComponentBase<AnimatableObjectComponent>, IAutoReplicationMarker
    {
        [EntityIndex]
        public string id;

        public override void ReadFrom(IDataReader reader)
        {
            // ReadFrom must read exactly what WriteTo writes, one string, or the rest of the
            // stream falls out of step.
            id = reader.ReadString();
        }

        public override void WriteTo(IDataWriter writer)
        {
            writer.WriteString(id);
        }

        public override void CopyTo(AnimatableObjectComponent component)
        {
            component.id = id;
        }

        public override bool EqualsTo(AnimatableObjectComponent component)
        {
            return component.id == id;
        }
    }
}
