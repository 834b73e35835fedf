/*
 * Console command registered as Game.Connect and Game.Later.Connect that only clears the block on
 * the given connection. It does not reconnect itself, so traffic resumes once something calls
 * EstablishConnection again.
 */
using Talvitec.Jas.Client.Applications.Managers.DeveloperTools.Connection;

namespace Talvitec.Jas.Client.Applications.Managers.DeveloperTools.DeveloperConsole
{
    public class EnableGameNetworkActivityDeveloperConsoleCommand : GameDeveloperConsoleCommand
    {
        private readonly GameDeveloperConnection _connection;

        public EnableGameNetworkActivityDeveloperConsoleCommand(GameDeveloperConnection connection) 
            : base("Connect", "Resumes game network activity")
        {
            _connection = connection;
        }

        protected override void Execute(Contexts contexts)
        {
            _connection.ResumeNetworkActivity();
        }
    }
}
