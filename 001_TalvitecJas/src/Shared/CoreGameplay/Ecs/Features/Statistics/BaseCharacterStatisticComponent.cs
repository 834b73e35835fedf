/*
 * Replicated base for statistics that count uint points per character blueprint and keep a running
 * total. Derived components only supply the type parameter. Increment credits the entity's last
 * spawned character and the total. The read, write, copy and compare methods let replication ship
 * these values and detect changes.
 */
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Entities;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Extensions;
using Talvitec.Jas.Shared.Network.Serialization;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics
{
    public abstract class BaseCharacterStatisticComponent<TComponent>: IReplicationComponent
        where TComponent : BaseCharacterStatisticComponent<TComponent>
    {
        /// <summary>
        /// Хранит очки, индексированные по id персонажа
        /// </summary>
        public Dictionary<BlueprintId, uint> statistics = new Dictionary<BlueprintId, uint>();
        public uint total;

        public virtual void Increment(ServerEntity entity, uint value = 1)
        {
            // An entity with no spawned character still adds to total but to no per-character
            // entry.
            if (entity.hasLastSpawnedCharacter)
            {
                var characterId = entity.lastSpawnedCharacter.characterMetaId;
                statistics.TryAdd(characterId, 0);
                statistics[characterId] += value;
            }

            total += value;
        }

        public void ReadFrom(IDataReader reader)
        {
            // The wire layout matches WriteTo: total, then the entry count, then each blueprint id
            // string followed by its uint value. The dictionary is cleared first so entries from
            // an earlier state do not survive.
            total = reader.ReadUInt();
            statistics.Clear();
            var count = reader.ReadInt();
            for (var i = 0; i < count; i++)
            {
                var characterId = reader.ReadString();
                var value = reader.ReadUInt();
                
                // Add throws if the stream repeats a blueprint id.
                statistics.Add(BlueprintId.ValueOf(characterId), value);
            }
        }

        public void WriteTo(IDataWriter writer)
        {
            writer.WriteUInt(total);
            writer.WriteInt(statistics.Count);
            foreach (var (characterId, value) in statistics)
            {
                writer.WriteString(characterId.Value);
                writer.WriteUInt(value);
            }
        }

        /// <summary>
        /// The target gets its own dictionary copy, so later increments on either side stay
        /// separate. The cast throws if the target is another component type.
        /// </summary>
        public void CopyTo(IReplicationComponent component)
        {
            ((TComponent)component).total = total;
            ((TComponent)component).statistics = new Dictionary<BlueprintId, uint>(statistics);
        }

        /// <summary>
        /// Unlike CopyTo, this returns false for a different component type instead of throwing.
        /// Totals are checked first, and the dictionaries are compared only if the totals match.
        /// </summary>
        public bool EqualsTo(IReplicationComponent component)
        {
            if (component is not TComponent castedComponent) return false;

            if (castedComponent.total != total) return false;
            var rawStatistics = castedComponent.statistics;
            return statistics.IsEqualByValue(rawStatistics);
        }
    }
}
