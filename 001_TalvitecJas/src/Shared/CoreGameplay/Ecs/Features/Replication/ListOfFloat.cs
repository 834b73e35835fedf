/*
 * Replicated list of floats, each item read and written with the float methods.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication
{
    public class ListOfFloat : AutoReplicationList<float>
    {
        public ListOfFloat()
            : base(reader => reader.ReadFloat(), (writer, v) => writer.WriteFloat(v))
        {
        }
    }
}
