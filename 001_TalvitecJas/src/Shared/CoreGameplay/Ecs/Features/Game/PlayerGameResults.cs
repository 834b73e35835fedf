/*
 * Per-player end-of-match results: identity, team, damage taken and blocked, last character, and
 * five statistic categories. The constructor turns each statistics component into a StatsValue,
 * which is a total plus a per-character breakdown, and stores it by StatisticType. The count
 * properties read the Total of those entries. StatsValue has two factory overloads: character
 * statistics are taken as they are, while damage-source statistics are regrouped by the source's
 * character.
 */
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Jas.Meta.Model.Config;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game
{
    public class PlayerGameResults
    {
        public readonly JasGameConfig GameConfig;

        public readonly CcgActorId ActorId;
        public readonly string PlayerName;

        public readonly Team Team;
        public readonly uint TotalTakenDamage;
        public readonly uint TotalBlockedDamage;
        public readonly BlueprintId LastCharacter;

        /// <summary>
        /// All five keys are filled in the constructor, so these lookups never miss.
        /// </summary>
        public uint KillsCount => Stats[StatisticType.Kill].Total;
        public uint DeathsCount => Stats[StatisticType.Death].Total;
        public uint AssistsCount => Stats[StatisticType.Assist].Total;
        public uint TotalDamage => Stats[StatisticType.Damage].Total;
        public uint Beacons => Stats[StatisticType.Capture].Total;

        public IReadOnlyDictionary<StatisticType, StatsValue> Stats { get; }

        public PlayerGameResults(
            JasGameConfig gameConfig,
            CcgActorId actorId,
            string playerName,
            Team team,
            uint totalTakenDamage,
            uint totalBlockedDamage,
            KillsComponent kills,
            DeathsComponent deaths,
            AssistsStatisticComponent assists,
            TotalDamageStatisticComponent totalDamage,
            BeaconCapturedStatisticComponent captures,
            BlueprintId lastCharacter
        )
        {
            GameConfig = gameConfig;
            PlayerName = playerName;
            Team = team;
            ActorId = actorId;
            TotalTakenDamage = totalTakenDamage;
            TotalBlockedDamage = totalBlockedDamage;
            LastCharacter = lastCharacter;

            // The compiler picks the FromStatisticComponent overload from each component's base
            // class: per-character statistics or damage-source statistics.
            Stats = new Dictionary<StatisticType, StatsValue>
            {
                {StatisticType.Kill, StatsValue.FromStatisticComponent(kills)},
                {StatisticType.Death, StatsValue.FromStatisticComponent(deaths)},
                {StatisticType.Assist, StatsValue.FromStatisticComponent(assists)},
                {StatisticType.Damage, StatsValue.FromStatisticComponent(totalDamage)},
                {StatisticType.Capture, StatsValue.FromStatisticComponent(captures)},
            };
        }
    }

    public sealed class StatsValue
    {
        public readonly uint Total;
        public readonly IReadOnlyDictionary<BlueprintId, uint> CharacterStats;

        public StatsValue(uint total, IReadOnlyDictionary<BlueprintId, uint> characterStats)
        {
            Total = total;
            CharacterStats = characterStats;
        }

        /// <summary>
        /// Takes the total and the per-character table straight from the component.
        /// </summary>
        public static StatsValue FromStatisticComponent<TComponent>(
            BaseCharacterStatisticComponent<TComponent> component)
            where TComponent : BaseCharacterStatisticComponent<TComponent>
        {
            return new StatsValue(component.total, component.statistics);
        }

        /// <summary>
        /// Damage-source statistics are summed per character of their source. Sources without a
        /// character count only in the total.
        /// </summary>
        public static StatsValue FromStatisticComponent<TComponent>(
            BaseDamageSourceStatisticComponent<TComponent> component)
            where TComponent : BaseDamageSourceStatisticComponent<TComponent>
        {
            // Example: entries (character A, 30), (character A, 20) and (no character, 10), with a
            // component total T, give {A: 50} and Total T; the 10 appears only in the total.
            var characterStats = new Dictionary<BlueprintId, uint>();
            foreach (var (sourceInfo, value) in component.statistics)
            {
                if (!sourceInfo.Character.TryGet(out var character))
                {
                    continue;
                }

                // TryGetValue leaves characterTotal at 0 for a new key, so the first value is
                // stored as it is.
                characterStats.TryGetValue(character, out var characterTotal);
                characterStats[character] = characterTotal + value;
            }

            return new StatsValue(component.total, characterStats);
        }
    }
}
