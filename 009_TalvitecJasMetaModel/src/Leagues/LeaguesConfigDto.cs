/*
 * Plain settable data for the leagues config: the faction level that unlocks leagues and an
 * ordered array of division rows. LeaguesConfigParser fills it and LeaguesConfig.CreateFrom reads
 * it; the array order fixes division indexes and mark ranges.
 */
namespace Talvitec.Jas.Meta.Model.Leagues
{
    public class LeaguesConfigDto
    {
        public int                UnlockFactionLevel  { get; set; }
        public Division[] Divisions           { get; set; }

        public class Division
        {
            public string LeagueId             { get; set; }
            public string DivisionId           { get; set; }
            public string RewardsContainerId   { get; set; }
            
            public int    MarksCount           { get; set; }
            public int    MarksPerWin          { get; set; }
            public int    MarksPerLose         { get; set; }
            public int    MarksPerDraw         { get; set; }
            
            public string LocalizationKeyForName { get; set; }
        }
    }
}
