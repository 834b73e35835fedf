/*
 * Replicated list of strings, each item read and written with the string methods.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication
{
    public class ListOfStrings : AutoReplicationList<string>
    {
        public ListOfStrings()
            : base(reader => reader.ReadString(), (writer, v) => writer.WriteString(v))
        {
        }
    }
}
