using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Meta.Engine.Core.Engine.Notifications;

namespace Talvitec.Meta.Engine.Core.Lobby
{
    /// <summary>
    /// A lobby member and the way to reach its player.
    /// </summary>
    public interface ILobbyMember
    {
        PlayerId Id { get; }
        Bundle Data { get; }
        void Notify(Notification notification);
        /// <summary>
        /// Delivers through this member to another player, who need not be in the lobby.
        /// </summary>
        void NotifyPlayer(PlayerId playerId, Notification notification);
    }
}
