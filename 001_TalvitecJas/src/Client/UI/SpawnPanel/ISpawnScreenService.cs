/*
 * Spawn screen service: creates and closes the screen, exposes it as a GuiControllerSpawnScreen,
 * and takes the player's drop team.
 */
using Talvitec.Jas.Client.UI.LobbyMainScreen;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DropTeam;

namespace Talvitec.Jas.Client.UI.SpawnPanel
{
    public interface ISpawnScreenService
    {
        GuiControllerSpawnScreen Screen { get; }

        void SetDropTeam(PlayerDropTeam dropTeam);
        
        void CreateScreen();
        void CloseScreen();
    }
}
