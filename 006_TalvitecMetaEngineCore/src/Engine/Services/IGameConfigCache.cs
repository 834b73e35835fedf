using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Meta.Engine.Core.Engine.Services
{
    public interface IGameConfigCache
    {
        Versioned<GameConfig> GetCachedConfig();
        /// <summary>
        /// Drops the cached config and reads the current one again.
        /// </summary>
        Versioned<GameConfig> Invalidate();
    }
}
