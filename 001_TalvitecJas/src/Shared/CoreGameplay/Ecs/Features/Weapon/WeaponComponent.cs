/*
 * Replicated identity of a weapon: blueprint id, optional character blueprint id, level and perk
 * levels.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon
{
    [Client]
    [Server]
    public class WeaponComponent : ReplicationImmutableComponentBase<WeaponComponent>, IAutoReplicationMarker
    {
        public BlueprintId id;
        public Maybe<BlueprintId> characterIdOpt;
        public int level;
        public IReadOnlyDictionary<int, int> perksLevels;

        /// <summary>
        /// Wire layout is the id string, a bool telling whether a character id string follows, the
        /// level as one byte, then the perk levels. ReadFrom and WriteTo must keep this order.
        /// </summary>
        public override void ReadFrom(IDataReader reader)
        {
            id = BlueprintId.ValueOf(reader.ReadString());
            characterIdOpt = reader.ReadBool() ? Maybe.Some(BlueprintId.ValueOf(reader.ReadString())) : Maybe<BlueprintId>.None;
            level = reader.ReadByte();
            perksLevels = PerksLevelsUtils.ReadPerksLevels(reader);
        }

        public override void WriteTo(IDataWriter writer)
        {
            writer.WriteString(id.Value);
            if (characterIdOpt.TryGet(out var characterId))
            {
                writer.WriteBool(true);
                writer.WriteString(characterId.Value);
            }
            else
            {
                writer.WriteBool(false);
            }
            // The level travels as a single byte, so only levels 0–255 round-trip unchanged.
            writer.WriteByte((byte) level);
            PerksLevelsUtils.WritePerksLevels(writer, perksLevels);
        }

        public override void CopyTo(WeaponComponent component)
        {
            component.id = id;
            component.characterIdOpt = characterIdOpt;
            component.level = level;
            // Copies the dictionary reference, so both components share one perk map.
            component.perksLevels = perksLevels;
        }
    }
}
