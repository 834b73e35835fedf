/*
 * Replicates a character's blueprint id, level and perk levels, with an index for finding entities
 * by blueprint id; the fields travel as a string, a byte, then the perk map.
 */
using System.Collections.Generic;
using Entitas;
using Entitas.CodeGeneration.Attributes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components {
    [Client, Server, Meta]
    public class CharacterComponent : ReplicationImmutableComponentBase<CharacterComponent>, IAutoReplicationMarker {
        [EntityIndex]
        public BlueprintId id;

        public int level;

        public IReadOnlyDictionary<int, int> perksLevels;

        public override void ReadFrom(IDataReader reader) {
            id = BlueprintId.ValueOf(reader.ReadString());
            level = reader.ReadByte();
            perksLevels = PerksLevelsUtils.ReadPerksLevels(reader);
        }

        public override void WriteTo(IDataWriter writer) {
            writer.WriteString(id.Value);
            // Level is sent as one byte, so only 0–255 round-trip; in an unchecked cast 300 would
            // arrive as 44 (300 − 256).
            writer.WriteByte((byte)level);
            PerksLevelsUtils.WritePerksLevels(writer, perksLevels);
        }

        public override void CopyTo(CharacterComponent component) {
            component.id = id;
            component.level = level;
            // Assigns the same read-only dictionary instance rather than a copy.
            component.perksLevels = perksLevels;
        }
    }
}
