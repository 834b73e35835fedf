/*
 * Immutable definition of one league division: its ids, position, rewards, marks range and the
 * marks given for a win, loss or draw. LeaguesPlayerTrait compares DivisionIndex to decide which
 * divisions' rewards to grant and uses the left bound of MarksRange to count marks inside the
 * division.
 */
using System.Diagnostics;
using Talvitec.Jas.Meta.Model.Rewards;
using Talvitec.Meta.Engine.Commons;

namespace Talvitec.Jas.Meta.Model.Leagues
{
    [DebuggerDisplay("LeaguesDivision(LeagueId={LeagueId.Value},DivisionId={DivisionId.Value})")]
    public sealed class LeaguesDivision
    {
        public readonly LeaguesLeagueId LeagueId;
        public readonly LeaguesDivisionId DivisionId;
        public readonly int DivisionIndex;
        public readonly int DivisionRank;
        public readonly RewardsContainer RewardsContainer;
        /// <summary>
        /// A total of 12 marks in a division whose range starts at 11 counts as 12 - 11 + 1 = 2
        /// marks inside that division.
        /// </summary>
        public readonly Interval<int> MarksRange;
        public readonly uint MarksCount;
        public readonly int MarksPerWin;
        public readonly int MarksPerLose;
        public readonly int MarksPerDraw;
        public readonly string LocalizationKeyForName;

        public LeaguesDivision(LeaguesLeagueId leagueId, LeaguesDivisionId divisionId, int divisionIndex, int divisionRank, RewardsContainer rewardsContainer, Interval<int> marksRange, uint marksCount, int marksPerWin, int marksPerLose, int marksPerDraw, string localizationKeyForName)
        {
            LeagueId = leagueId;
            DivisionId = divisionId;
            DivisionIndex = divisionIndex;
            DivisionRank = divisionRank;
            RewardsContainer = rewardsContainer;
            MarksRange = marksRange;
            MarksCount = marksCount;
            MarksPerWin = marksPerWin;
            MarksPerLose = marksPerLose;
            MarksPerDraw = marksPerDraw;
            LocalizationKeyForName = localizationKeyForName;
        }
    }
}
