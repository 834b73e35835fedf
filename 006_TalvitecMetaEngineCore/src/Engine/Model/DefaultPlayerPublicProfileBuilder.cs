/*
 * Builds a public profile that holds only the player's name and an empty bundle, and remembers the
 * last profile together with the player's version. A request with the same version returns the
 * remembered instance; any other version builds and stores a new one.
 */
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Meta.Engine.Core.Engine.Model
{
    public sealed class DefaultPlayerPublicProfileBuilder : IPlayerPublicProfileBuilder
    {
        private Maybe<Versioned<PlayerPublicProfile>> _publicProfile;

        public PlayerPublicProfile CreatePublicProfile(Versioned<PlayerSnapshot> player)
        {
            if (_publicProfile.TryGet(out var result) && result.Version == player.Version)
                return result.Value;
            var profile = new PlayerPublicProfile(player.Value.Name, BundleSnapshot.Empty);
            _publicProfile = Maybe.Some(new Versioned<PlayerPublicProfile>(profile, player.Version));
            return profile;
        }
    }
}
