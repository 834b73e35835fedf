/*
 * Builds a GameConfig from the given parts without any checks. The script engine is not used, and
 * GameConfig.FromParts merges the models of all parts. The result is returned together with the
 * original parts as a successful Validated value.
 */
using System.Collections.Generic;
using System.Linq;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Flow;

namespace Talvitec.Meta.Engine.Core.Engine.Model
{
    public class PassThroughGameConfigBuilder : IGameConfigBuilder
    {
        public Validated<GameConfigWithParts, Error> CreateGameConfig(IScriptEngine scriptEngine,
            IReadOnlyCollection<ModelDataSource<GameConfigPart>> gameConfigParts)
        {
            // The GameConfigWithParts returned here converts implicitly to Validated; no path in
            // this builder produces an Error.
            Validated<GameConfigWithParts, Error> Verify()
            {
                var config = GameConfig.FromParts(gameConfigParts.Select(part => part.Model));
                return new GameConfigWithParts(config, gameConfigParts);
            }

            return Verify();
        }
    }
}
