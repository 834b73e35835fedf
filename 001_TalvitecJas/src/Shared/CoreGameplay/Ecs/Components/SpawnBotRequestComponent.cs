/*
 * Carries a cheat spawn-bot request message as component data.
 */
using Entitas;
using Talvitec.Jas.Shared.Network.Messages;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components
{
    public class SpawnBotRequestComponent : IComponent
    {
        public CheatSpawnBotRequest spawnRequest;
    }
}
