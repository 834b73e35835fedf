/*
 * Console command registered as Game.Disconnect and Game.Later.Disconnect. It calls
 * BlockNetworkActivity on the connection it was given, so the client disconnects and sends and
 * message pumping are suppressed until the Connect command runs.
 */
using Talvitec.Jas.Client.Applications.Managers.DeveloperTools.Connection;

namespace Talvitec.Jas.Client.Applications.Managers.DeveloperTools.DeveloperConsole
{
    public class DisableGameNetworkActivityDeveloperConsoleCommand : GameDeveloperConsoleCommand
    {
        private readonly GameDeveloperConnection _connection;

        public DisableGameNetworkActivityDeveloperConsoleCommand(GameDeveloperConnection connection) 
            : base("Disconnect", "Disconnects game from server and blocks network activity")
        {
            _connection = connection;
        }

        protected override void Execute(Contexts contexts)
        {
            _connection.BlockNetworkActivity();
        }
    }
}
