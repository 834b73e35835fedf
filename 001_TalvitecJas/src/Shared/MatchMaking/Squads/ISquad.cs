using System.Collections.Generic;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Meta.Engine.Core.Lobby;
using Version = Talvitec.Meta.Engine.Core.Engine.Model.Version;

namespace Talvitec.Jas.Shared.MatchMaking.Squads
{
    /// <summary>
    /// A squad as its users read it. The Get...To methods copy a snapshot into the caller's
    /// dictionary (a null one is replaced, a given one cleared and reused).
    /// </summary>
    public interface ISquad
    {
        LobbyId Id { get; }

        Version Version { get; }

        PlayerId OwnerId { get; }

        int MaxMembersCount { get; }

        void GetOutcomeInvitesTo(ref Dictionary<PlayerId, SquadInviteOutcome> outInvites);

        void GetMembersTo(ref Dictionary<PlayerId, ISquadMember> outSquadMembers);
    }
}
