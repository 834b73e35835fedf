/*
 * Reason object attached to rewards granted for reaching a league division, serving as both the
 * currency-move and the faction-experience reason. For analytics it adds the division id under the
 * "league" key.
 */
using Talvitec.Jas.Meta.Model.Progressions;
using Talvitec.Jas.Meta.Model.Rewards;
using Talvitec.Jas.Meta.Model.Wallets;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Leagues
{
    public class LeaguesGrantRewardReason : ICurrencyMoveReason, IFactionGrantExpReason
    {
        private static readonly BundleKey AnalyticsDivisionKey = "league";
        private readonly LeaguesDivision _division;

        public static RewardGrantReason Create(LeaguesDivision division)
        {
            var reason = new LeaguesGrantRewardReason(division);
            // The same instance fills both roles of RewardGrantReason, so both report the same
            // division.
            return new RewardGrantReason(reason, reason);
        }

        public LeaguesGrantRewardReason(LeaguesDivision division)
        {
            _division = division;
        }

        public void FillAnalyticsEventAttrs(Bundle eventAttr)
        {
            eventAttr[AnalyticsDivisionKey] = _division.DivisionId.Value;
        }
    }
}
