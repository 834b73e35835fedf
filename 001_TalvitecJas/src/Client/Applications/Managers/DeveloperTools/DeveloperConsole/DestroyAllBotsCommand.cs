/*
 * Console command that schedules a DestroyAllBots RPC through the shared Rpc helper. Its single
 * instance registers as Game.DestroyAllBots and Game.Later.DestroyAllBots.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Rpc;
using Talvitec.Jas.Shared.Network.Messages;

namespace Talvitec.Jas.Client.Applications.Managers.DeveloperTools.DeveloperConsole
{
    public class DestroyAllBotsCommand : GameDeveloperConsoleCommand
    {
        public static readonly DestroyAllBotsCommand Instance = new DestroyAllBotsCommand();
        
        private DestroyAllBotsCommand() : base("DestroyAllBots", "Destroy all bots")
        {
        }

        protected override void Execute(Contexts contexts)
        {
            Rpc.ScheduleRpcCall(contexts, DestroyAllBots.Get());
        }
    }
}
