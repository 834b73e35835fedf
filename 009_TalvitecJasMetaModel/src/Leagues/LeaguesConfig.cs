/*
 * Builds the league ladder from a parsed DTO. In config order, each division gets a block of marks
 * that follows on from the previous one, numbered from 1, plus its position and a countdown number
 * inside its league. The constructor expands those blocks into a per-mark list, so a lookup by
 * marks is a single index. It also keys divisions by id. Lookups by id or index throw
 * InvalidOperationException when nothing matches, while lookups by marks clamp to the first or
 * last division.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Talvitec.Jas.Meta.Model.Rewards;
using Talvitec.Jas.Meta.Model.Utils;

namespace Talvitec.Jas.Meta.Model.Leagues
{
    public class LeaguesConfig
    {
        /// <summary>
        /// Built with ToDictionary, so a repeated division id throws ArgumentException during
        /// construction.
        /// </summary>
        private readonly Dictionary<LeaguesDivisionId, LeaguesDivision> _divisionsById;
        /// <summary>
        /// Holds one entry per mark: the element at index m - 1 is the division that owns mark m.
        /// </summary>
        private readonly List<LeaguesDivision>                          _divisionsByMarksCount;

        public readonly int                               UnlockFactionLevel;
        public readonly IReadOnlyList<LeaguesDivision>    Divisions;
        public readonly int                               MaxMarksCount;

        public static LeaguesConfig CreateFrom(LeaguesConfigDto configDto, RewardsCollection rewardsCollection)
        {
            int marksCounter = 1;

            var divisions = new List<LeaguesDivision>();

            // Counts divisions per league id ignoring case, which gives each division's number
            // counted from the top of its league.
            var divisionsCountByLeagueId = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

            foreach (var divisionConfig in configDto.Divisions) {
                if (!divisionsCountByLeagueId.TryGetValue(divisionConfig.LeagueId,
                                                          out var value)) {
                    divisionsCountByLeagueId.Add(divisionConfig.LeagueId, 1);
                }
                else {
                    divisionsCountByLeagueId[divisionConfig.LeagueId] = value + 1;
                }
            }

            // Divisions of one league are expected to be listed one after another: numbering
            // restarts whenever the id differs from the previous row by an ordinal, case-sensitive
            // comparison.
            string prevLeagueId = string.Empty;

            int divisionNumInLeague = 0;

            for (int i = 0; i < configDto.Divisions.Length; i++)
            {
                var divisionConfig = configDto.Divisions[i];

                if (prevLeagueId != divisionConfig.LeagueId)
                {
                    divisionNumInLeague = 0;
                    prevLeagueId = divisionConfig.LeagueId;
                }

                var rewardsContainer =
                    rewardsCollection.GetById(configDto.Divisions[i].RewardsContainerId);

                // Example: MarksCount values 3 and 5 give the ranges 1..3 and 4..8, because
                // marksCounter moves to intervalTo + 1 after each division.
                int intervalFrom = marksCounter;
                int intervalTo   = intervalFrom + divisionConfig.MarksCount - 1;

                var marksRange = Interval.Create<int>(intervalFrom, intervalTo);

                // The fourth argument counts down inside a league: three divisions of one league
                // receive 3, 2 and 1 in config order.
                var division = new LeaguesDivision(
                    new LeaguesLeagueId(divisionConfig.LeagueId),
                    new LeaguesDivisionId(divisionConfig.DivisionId),
                    i,
                    divisionsCountByLeagueId[divisionConfig.LeagueId] - divisionNumInLeague,
                    rewardsContainer,
                    marksRange,
                    (uint) divisionConfig.MarksCount,
                    divisionConfig.MarksPerWin,
                    divisionConfig.MarksPerLose,
                    divisionConfig.MarksPerDraw,
                    divisionConfig.LocalizationKeyForName
                );

                divisions.Add(division);

                marksCounter = intervalTo + 1;
                divisionNumInLeague++;
            }

            return new LeaguesConfig(divisions.ToArray(), configDto.UnlockFactionLevel);
        }

        public LeaguesConfig(IReadOnlyList<LeaguesDivision> divisions, int unlockFactionLevel)
        {
            Divisions = divisions;
            UnlockFactionLevel = unlockFactionLevel;

            _divisionsById      = divisions.ToDictionary(division => division.DivisionId);
            _divisionsByMarksCount = new List<LeaguesDivision>();

            foreach (var division in divisions) {
                // Both ends are treated as inclusive, matching how CreateFrom builds the ranges.
                int fromIncluding = division.MarksRange.Left.Get();
                int toIncluding = division.MarksRange.Right.Get();

                for (int i = fromIncluding; i <= toIncluding; i++) {
                    _divisionsByMarksCount.Add(division);
                }
            }

            // Equals the total marks across all divisions, for example 8 for the 3 + 5 ladder.
            MaxMarksCount = _divisionsByMarksCount.Count;
        }

        public LeaguesDivision GetDivisionById(LeaguesDivisionId divisionId)
        {
            if (!_divisionsById.TryGetValue(divisionId, out var division)) {
                return DivisionNotFound(divisionId);
            }

            return division;
        }

        public LeaguesDivision GetDivisionByIndex(int divisionIndex)
        {
            if (divisionIndex < 0) {
                return DivisionNotFound(divisionIndex);
            }

            if (divisionIndex >= Divisions.Count) {
                return DivisionNotFound(divisionIndex);
            }

            return Divisions[divisionIndex];
        }

        public LeaguesDivision GetDivisionByMarksCount(int marksCount)
        {
            // Marks are 1-based, so mark 1 maps to index 0. Any value of 1 or less, including 0
            // and negatives, returns the first division. Values past the end return the last one:
            // with 8 marks in total, both 9 and 100 give the final division.
            int index = marksCount - 1;

            if (index <= 0) {
                return _divisionsByMarksCount[0];
            }

            if (index >= _divisionsByMarksCount.Count) {
                return _divisionsByMarksCount[_divisionsByMarksCount.Count - 1];
            }

            return _divisionsByMarksCount[index];
        }

        private static LeaguesDivision DivisionNotFound(LeaguesDivisionId divisionId)
        {
            throw new InvalidOperationException($"Leagues division not found (division_id={divisionId.Value}");
        }

        private static LeaguesDivision DivisionNotFound(int divisionIndex)
        {
            throw new InvalidOperationException($"Leagues division not found (division_ix={divisionIndex}");
        }
    }
}
