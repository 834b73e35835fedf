/*
 * Replicated base for statistics keyed by damage source, meaning a character together with a
 * weapon or an ability, with uint amounts and a running total. One Increment takes a damage event
 * and falls back to DamageSourceInfo.FromEntity when the event carries no source. The other adds
 * an amount for a source the caller already knows. Serialization follows the character statistic
 * base but lets DamageSourceInfo write and read each key.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Extensions;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics
{
    public abstract class BaseDamageSourceStatisticComponent<TComponent> : IReplicationComponent where TComponent : BaseDamageSourceStatisticComponent<TComponent>
    {
        public uint total;

        public void Increment(Contexts contexts, ServerEntity entity, DamageDoneEvent doneEvent)
        {
            // Events for an entity with no spawned character are dropped entirely, total included.
            if (!entity.hasLastSpawnedCharacter)
            {
                return;
            }

            var value = doneEvent.damageAmount;

            // The event's own source info takes priority. The entity lookup is the fallback, and
            // it throws for sources it cannot classify.
            var info = doneEvent.sourceInfo ??
                       DamageSourceInfo.FromEntity(contexts, doneEvent.sourceActorId, doneEvent.sourceId);

            statistics.TryAdd(info, 0);
            statistics[info] += value;
            total += value;
        }

        /// <summary>
        /// Records the amount with no entity check; the amount defaults to 1.
        /// </summary>
        public void Increment(DamageSourceInfo info, uint amount = 1)
        {
            statistics.TryAdd(info, 0);
            statistics[info] += amount;
            total += amount;
        }

        /// <summary>
        /// Статистика источников урона
        /// </summary>
        public Dictionary<DamageSourceInfo, uint> statistics = new Dictionary<DamageSourceInfo, uint>();

        public void ReadFrom(IDataReader reader)
        {
            // Layout: total, then the entry count, then each DamageSourceInfo followed by its uint
            // amount, matching WriteTo.
            total = reader.ReadUInt();

            statistics.Clear();
            var count = reader.ReadInt();
            for (var i = 0; i < count; i++)
            {
                var damageSourceInfo = DamageSourceInfo.ReadFrom(reader);
                var value = reader.ReadUInt();
                statistics.Add(damageSourceInfo, value);
            }
        }

        public void WriteTo(IDataWriter writer)
        {
            writer.WriteUInt(total);
            writer.WriteInt(statistics.Count);
            foreach (var (damageSourceInfo, value) in  statistics)
            {
                damageSourceInfo.WriteTo(writer);
                writer.WriteUInt(value);
            }
        }

        /// <summary>
        /// Copies the dictionary so the two components do not share it, while the DamageSourceInfo
        /// keys themselves are shared.
        /// </summary>
        public void CopyTo(IReplicationComponent component)
        {
            ((TComponent)component).total = total;
            ((TComponent)component).statistics = new Dictionary<DamageSourceInfo, uint>(statistics);
        }

        public bool EqualsTo(IReplicationComponent component)
        {
            if (component is not TComponent castedComponent) return false;

            if (castedComponent.total != total) return false;
            var rawStatistics = castedComponent.statistics;
            return statistics.IsEqualByValue(rawStatistics);
        }
    }
}
