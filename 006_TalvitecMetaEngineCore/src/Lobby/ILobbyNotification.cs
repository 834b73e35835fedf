namespace Talvitec.Meta.Engine.Core.Lobby
{
    /// <summary>
    /// Marks the notifications a lobby sends to its members.
    /// </summary>
    public interface ILobbyNotification
    {
    }
}
