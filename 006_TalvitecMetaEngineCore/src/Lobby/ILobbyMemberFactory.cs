/*
 * Builds a lobby member from a player id and that member's data bundle.
 */
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Meta.Engine.Core.Lobby
{
    public interface ILobbyMemberFactory
    {
        ILobbyMember CreateLobbyMember(PlayerId id, Bundle data);
    }
}
