using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Meta.Model;

namespace Talvitec.Jas.Client.LockedContentService
{
    public class LeaguesLockedContentManager : ILockedContentManager
    {
        private readonly IPlayerManagerHighLevel _playerManager;

        public LeaguesLockedContentManager(IPlayerManagerHighLevel playerManager)
        {
            _playerManager = playerManager;
        }
        
        /// <summary>
        /// Only Squads can be locked, and only while leagues are enabled and the player has no
        /// division; any other content, or disabled leagues, counts as unlocked.
        /// </summary>
        public bool IsUnlocked(LockableContent content)
        {
            if (content != LockableContent.Squads) {
                return true;
            }

            JasPlayer playerState = _playerManager.PlayerState;

            if (!playerState.Leagues.IsEnabled) {
                return true;
            }

            return playerState.Leagues.Division.HasValue;
        }
    }
}
