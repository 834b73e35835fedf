/*
 * Turns a versioned player snapshot into that player's public profile.
 */
namespace Talvitec.Meta.Engine.Core.Engine.Model
{
    public interface IPlayerPublicProfileBuilder
    {
        PlayerPublicProfile CreatePublicProfile(Versioned<PlayerSnapshot> player);
    }
}
