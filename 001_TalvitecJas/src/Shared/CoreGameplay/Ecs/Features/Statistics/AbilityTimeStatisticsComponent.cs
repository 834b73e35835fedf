/*
 * Server component that sums float amounts per character blueprint and overall. Unlike the uint
 * statistics, it has no replication methods.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Entities;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics
{
    [Server]
    public class AbilityTimeStatisticsComponent: IComponent
    {
        /// <summary>
        /// Хранит доли времени, индексированные по id персонажа
        /// </summary>
        public Dictionary<BlueprintId, float> statistics = new Dictionary<BlueprintId, float>();
        public float total;

        public virtual void Increment(ServerEntity entity, float value)
        {
            // Without a last spawned character the amount still goes into total, so total can
            // exceed the sum of the per-character entries.
            if (entity.hasLastSpawnedCharacter)
            {
                var characterId = entity.lastSpawnedCharacter.characterMetaId;
                statistics.TryAdd(characterId, 0);
                statistics[characterId] += value;
            }

            total += value;
        }
    }
}
