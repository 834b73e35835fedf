/*
 * Replicated list of uints, each item read and written as a uint.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication
{
    public class ListOfUint : AutoReplicationList<uint>
    {
        public ListOfUint()
            : base(reader => reader.ReadUInt(), (writer, v) => writer.WriteUInt(v))
        {
        }
    }
}
