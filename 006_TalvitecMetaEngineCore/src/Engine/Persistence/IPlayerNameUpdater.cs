using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Meta.Engine.Core.Engine.Persistence
{
    /// <summary>
    /// Saves a transaction that changed the player's name together with the new name.
    /// </summary>
    public interface IPlayerNameUpdater
    {
        void UpdatePlayerName(PlayerId playerId, Transaction transaction, string newPlayerName);
    }
}
