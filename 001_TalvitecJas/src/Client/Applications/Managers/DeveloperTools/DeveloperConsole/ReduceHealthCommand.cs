/*
 * Console command Game.Health.Reduce taking an int amount. It looks up the local player's server
 * entity and schedules a CheatReduceHealth RPC naming that player's spawned character.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Rpc;
using Talvitec.Jas.Shared.Network.Messages;

namespace Talvitec.Jas.Client.Applications.Managers.DeveloperTools.DeveloperConsole
{
    public class ReduceHealthCommand : GameDeveloperConsoleCommand<int>
    {
        public static readonly ReduceHealthCommand Instance = new ReduceHealthCommand();
        
        private ReduceHealthCommand() : base("Health.Reduce", "Reduce health")
        {
        }

        protected override void Execute(Contexts contexts, int reduceAmount)
        {
            var localPlayerActorId = contexts.client.localPlayer.Id;
            var playerEntity = contexts.server.GetEntityWithActor(localPlayerActorId);

            // The pattern also matches a null entity, so nothing is sent when the player entity is
            // missing or has no spawned character.
            if (playerEntity is not {hasSpawnedCharacter: true})
            {
                return;
            }

            var cheatMessage = CheatReduceHealth.Get();
            // The character id value is cast to int to fit the message's EntityId.
            cheatMessage.EntityId = (int)playerEntity.spawnedCharacter.CharacterId.Value;
            cheatMessage.Amount = reduceAmount;

            Rpc.ScheduleRpcCall(contexts, cheatMessage);
        }
    }
}
