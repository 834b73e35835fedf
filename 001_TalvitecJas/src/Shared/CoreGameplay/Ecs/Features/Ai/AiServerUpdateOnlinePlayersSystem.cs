/*
 * Refreshes the resolver's online-player snapshot on every Execute, so brain resolution sees the
 * list from this system's latest run.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai
{
    public class AiServerUpdateOnlinePlayersSystem : IExecuteSystem
    {
        private readonly AiServerBrainResolver _aiServerBrainResolver;

        public AiServerUpdateOnlinePlayersSystem(AiServerBrainResolver aiServerBrainResolver)
        {
            _aiServerBrainResolver = aiServerBrainResolver;
        }

        public void Execute()
        {
            _aiServerBrainResolver.UpdateOnlinePlayers();
        }
    }
}
