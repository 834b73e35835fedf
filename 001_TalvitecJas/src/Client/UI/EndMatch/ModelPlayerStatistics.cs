/*
 * Per-player end-of-match row model that wraps PlayerGameResults, passing its counters straight
 * through and adding score, team and MVP flags supplied by the creator. TitleCategory and
 * TitleCharacter choose which per-character statistic the row highlights, and Kill is the default
 * category. FindBestCharacterInTitleCategory fills TitleCharacter. HasStat then reports whether
 * the player is MVP or that character has a non-zero count. CompareByScore orders rows from
 * highest score to lowest.
 */
using System;
using System.Linq;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Client.UI.EndMatch
{
    public sealed class ModelPlayerStatistics
    {
        public PlayerGameResults GameResults { get; }

        public string PlayerName => GameResults.PlayerName;

        public uint Kills => GameResults.KillsCount;

        public uint Dead => GameResults.DeathsCount;

        public uint Assist => GameResults.AssistsCount;

        public uint Beacons => GameResults.Beacons;

        public uint Damage => GameResults.TotalDamage;

        public int Score { get; }

        public Maybe<StatisticType> TitleCategory { get; set; } = Maybe<StatisticType>.None;

        public bool IsMe { get; }

        public bool IsAlly { get; }

        public bool IsWinnerTeam { get; }

        public bool IsMvp { get; set; }

        public BlueprintId TitleCharacter { get; set; }

        /// <summary>
        /// True for an MVP regardless of stats; otherwise both lookups must succeed and the count
        /// must be non-zero.
        /// </summary>
        public bool HasStat => IsMvp || 
                               GameResults.Stats
                                          .TryGetValue(TitleCategory.GetOrElse(StatisticType.Kill), 
                                                       out var stats) &&
                                          stats.CharacterStats
                                               .TryGetValue(TitleCharacter, out var count) &&
                                          count != 0;

        public ModelPlayerStatistics(PlayerGameResults gameResults,  int score, bool isMe, bool isAlly, bool isWinnerTeam)
        {
            GameResults = gameResults;
            Score = score;
            IsMe = isMe;
            IsAlly = isAlly;
            IsWinnerTeam = isWinnerTeam;
        }

        public void FindBestCharacterInTitleCategory()
        {
            var category = TitleCategory.GetOrElse(StatisticType.Kill);
            // Picks the character with the highest count, so {A: 3, B: 5} gives B, and a tie keeps
            // the one enumerated first. An empty map falls back to GameResults.LastCharacter.
            TitleCharacter = GameResults.Stats[category].CharacterStats
                                           .Any()
                                            ? GameResults.Stats[category].CharacterStats
                                                         .OrderByDescending(kvp => kvp.Value).First()
                                                         .Key
                                            : GameResults.LastCharacter;
        }

        public static int CompareByScore(ModelPlayerStatistics x, ModelPlayerStatistics y)
        {
            // The arguments are reversed to sort in descending order: x.Score 10 and y.Score 20
            // give 20.CompareTo(10) = 1, so x sorts after y.
            return y.Score.CompareTo(x.Score);
        }
    }
}
