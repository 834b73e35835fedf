/*
 * Replicated list of ints, each item read and written as an int.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication
{
    public class ListOfInt : AutoReplicationList<int>
    {
        public ListOfInt()
            : base(reader => reader.ReadInt(), (writer, v) => writer.WriteInt(v))
        {
        }
    }
}
