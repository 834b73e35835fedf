/*
 * Implements IGameConfigCache without holding anything. GetCachedConfig and Invalidate both query
 * the repository with no known version on every call. Each throws MetaEngineException when the
 * repository yields no config.
 */
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Meta.Engine.Core.Engine.Services;
using Talvitec.Meta.Engine.Commons;


namespace Talvitec.Meta.Engine.TestKit
{
    public class TestKitGameConfigCache : IGameConfigCache
    {
        private readonly IGameConfigRepository _gameConfigRepository;


        public TestKitGameConfigCache(IGameConfigRepository gameConfigRepository)
        {
            _gameConfigRepository = gameConfigRepository;
        }
        
        public Versioned<GameConfig> GetCachedConfig()
        {
            return Invalidate();
        }

        public Versioned<GameConfig> Invalidate()
        {
            if (!_gameConfigRepository.FindUpdateAfter(Maybe<Version>.None).TryGet(out var config))
                throw new MetaEngineException("Game config does not ready yet.");
            return config;
        }
    }
}
