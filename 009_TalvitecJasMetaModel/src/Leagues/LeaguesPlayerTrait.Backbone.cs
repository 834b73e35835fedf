using System;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Leagues
{
    public sealed partial class LeaguesPlayerTrait
    {
        /// <summary>
        /// None while leagues are disabled or the player has not been placed yet. The maximum
        /// division falls back to the current one when it was never stored.
        /// </summary>
        private Maybe<PlayerDivision> GetPlayerDivision()
        {
            if (!_config.TryGet(out var config) || !_backbone.TryGet(out var backbone))
            {
                return Maybe<PlayerDivision>.None;
            }

            if (!backbone.TryGet(PlayerDivisionKey, out var divisionId))
            {
                return Maybe<PlayerDivision>.None;
            }

            var division = config.GetDivisionById(new LeaguesDivisionId(divisionId.AsString()));
            var maxDivision = backbone.TryGet(PlayerMaxDivisionKey, out var maxDivisionId)
                ? config.GetDivisionById(new LeaguesDivisionId(maxDivisionId.AsString()))
                : division;
            return Maybe.Some(new PlayerDivision(
                division,
                maxDivision,
                backbone.GetAsInt(PlayerDivisionMarksKey, 0),
                backbone.GetAsInt(PlayerMarksCountKey, 0)));
        }

        private void EnsureThatLeaguesAreEnabled(out LeaguesConfig config)
        {
            if (!_config.TryGet(out config))
            {
                ThrowLeaguesAreNotAllowed();
            }
        }

        /// <summary>
        /// A read-only trait (no backbone item) cannot be changed.
        /// </summary>
        private Item GetBackbone()
        {
            if (!_backbone.TryGet(out var backbone))
            {
                throw new InvalidOperationException("Leagues state is read-only");
            }

            return backbone;
        }
    }
}
