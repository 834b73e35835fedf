using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Meta.Engine.Core.Engine.Services
{
    public interface IGameConfigRepository
    {
        /// <summary>
        /// The current config if it is newer than the known version (any config when none is
        /// known).
        /// </summary>
        Maybe<Versioned<GameConfig>> FindUpdateAfter(Maybe<Version> knownVersion);
    }
}
