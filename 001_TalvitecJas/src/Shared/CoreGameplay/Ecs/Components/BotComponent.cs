/*
 * Replicated bot component that optionally carries a drop team name, encoded as a presence flag
 * followed by the string.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components {
    [Client, Server]
    public class BotComponent : ReplicationImmutableComponentBase<BotComponent> {
        public Maybe<string> dropTeamName;

        public override void ReadFrom(IDataReader reader) {
            if (reader.ReadBool()) {
                dropTeamName = Maybe.Some(reader.ReadString());
            }
            else { dropTeamName = Maybe<string>.None; }
        }

        public override void WriteTo(IDataWriter writer) {
            // WriteBool returns the flag it wrote, so the name string follows only when a value
            // was present, matching the branch in ReadFrom.
            if (writer.WriteBool(dropTeamName.TryGet(out var name))) {
                writer.WriteString(name);
            }
        }

        public override void CopyTo(BotComponent component) {
            component.dropTeamName = dropTeamName;
        }
    }
}
