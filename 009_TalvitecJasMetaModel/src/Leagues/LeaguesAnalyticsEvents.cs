/*
 * Reports a player's current league placement to analytics as a "league_changed" event, with
 * league id, division id, marks inside the division and the leagues marks total. A player with no
 * division sends nothing.
 */
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Maps;
using Talvitec.Jas.Meta.Model.Rewards;
using Talvitec.Jas.Meta.Model.Utils;
using Talvitec.Meta.Engine.Core.Engine.Model;
using static Talvitec.Jas.Meta.Model.Leagues.LeaguesPlayerTrait;

namespace Talvitec.Jas.Meta.Model.Leagues
{
    public static class LeaguesAnalyticsEvents
    {
        private const string LeagueChangedEventName = "league_changed";
        public const  string LeagueDivisionProp     = "league_division";
        public const  string LeagueRatingProp       = "league_rating";

        public static void TrackLeagueChanged(JasPlayer player)
        {
            if (!player.Leagues.Division.TryGet(out var division)) {
                return;
            }
            
            // league_rating takes LeaguesMarks while league_division_marks takes DivisionMarks, so
            // the two marks values go out as separate properties.
            var args = new Bundle {
                ["league"] = division.Division.LeagueId.Value,
                [LeagueDivisionProp] = division.Division.DivisionId.Value,
                ["league_division_marks"] = division.DivisionMarks,
                [LeagueRatingProp] = division.LeaguesMarks,
            };

            player.Analytics.Track(LeagueChangedEventName, args);
        }
    }
}
