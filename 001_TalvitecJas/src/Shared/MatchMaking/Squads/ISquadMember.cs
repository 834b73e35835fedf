using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Shared.MatchMaking.Squads
{
    /// <summary>
    /// A squad member as its users read it.
    /// </summary>
    public interface ISquadMember
    {
        PlayerId PlayerId { get; }

        string PlayerName { get; }

        bool IsReadyToBattle { get; }
    }
}
