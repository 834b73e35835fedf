/*
 * Lobby player panel that can be shown, hidden and refreshed, and raises OnPlayerInfoClick for
 * clicks on the player info.
 */
using System;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;

namespace Talvitec.Jas.Client.UI.LobbyMainScreen
{
    public interface ILobbyPlayerPanel : IDisposable
    {
        GameEvent<GameEventArgs> OnPlayerInfoClick { get; }
        void Show();
        void Hide();
        
        void UpdatePlayerInfo();
    }
}
