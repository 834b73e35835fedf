/*
 * Pairs an online flag with a player's public profile, both stored as given.
 */
namespace Talvitec.Meta.Engine.Core.Engine.Model
{
    public class PlayerPublicState
    {
        public readonly bool IsOnline;
        public readonly PlayerPublicProfile Profile;

        public PlayerPublicState(bool isOnline, PlayerPublicProfile profile)
        {
            IsOnline = isOnline;
            Profile = profile;
        }
    }
}
