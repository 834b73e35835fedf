/*
 * Lobby menu tabs: Show, Hide and Select a LobbyMenuTab. OnChangeStateRequest carries the
 * requested state as a string, not as a tab value.
 */
using System;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.SceneManagement.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Client.UI.LobbyMainScreen
{
    public interface ILobbyMenuStates : IDisposable
    {
        GameEvent<GameEventSimpleArg<string>> OnChangeStateRequest { get; }
        
        void Show();
        void Hide();
        
        void Select(LobbyMenuTab state);
    }
}
