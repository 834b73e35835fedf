/*
 * Console command registered as Game.Kill.Self and Game.Later.Kill.Self. Running it schedules a
 * CheatKillSelf RPC, with no fields set here, through the shared Rpc helper.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Rpc;
using Talvitec.Jas.Shared.Network.Messages;

namespace Talvitec.Jas.Client.Applications.Managers.DeveloperTools.DeveloperConsole
{
    public class KillSelfCommand : GameDeveloperConsoleCommand
    {
        public static readonly KillSelfCommand Instance = new KillSelfCommand();
        
        private KillSelfCommand() : base("Kill.Self", "Kills self")
        {
        }

        protected override void Execute(Contexts contexts)
        {
            Rpc.ScheduleRpcCall(contexts, CheatKillSelf.Get());
        }
    }
}
