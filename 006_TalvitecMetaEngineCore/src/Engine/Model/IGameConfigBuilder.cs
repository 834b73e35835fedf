using System.Collections.Generic;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Flow;

namespace Talvitec.Meta.Engine.Core.Engine.Model
{
    /// <summary>
    /// Validates game config parts and merges them into one config.
    /// </summary>
    public interface IGameConfigBuilder
    {
        Validated<GameConfigWithParts, Error> CreateGameConfig(IScriptEngine scriptEngine,
            IReadOnlyCollection<ModelDataSource<GameConfigPart>> gameConfigParts);
    }
}
