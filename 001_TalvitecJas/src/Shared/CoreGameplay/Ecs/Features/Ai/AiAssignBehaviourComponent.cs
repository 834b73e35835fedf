/*
 * Server component that holds an optional AI behaviour name, together with its replication wire
 * format. The value is written as a presence flag, followed by the string only when the flag is
 * true, and ReadFrom reads it back in the same order.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai
{
    [Server]
    public class AiAssignBehaviourComponent : ReplicationComponentBase<AiAssignBehaviourComponent>
    {
        public Maybe<string> behaviour;

        public override void ReadFrom(IDataReader reader)
        {
            if (!reader.ReadBool())
            {
                behaviour = Maybe<string>.None;
                return;
            }

            behaviour = Maybe.Some(reader.ReadString());
        }

        public override void WriteTo(IDataWriter writer)
        {
            // Example: None writes a single false, while Some("Ai/X") writes true and then the
            // string.
            if (!behaviour.TryGet(out string str))
            {
                writer.WriteBool(false);
                return;
            }

            writer.WriteBool(true);
            writer.WriteString(str);
        }

        public override void CopyTo(AiAssignBehaviourComponent component)
        {
            component.behaviour = behaviour;
        }

        public override bool EqualsTo(AiAssignBehaviourComponent component)
        {
            // Equality relies on the == operator defined by Maybe<string>.
            return component.behaviour == behaviour;
        }
    }
}
