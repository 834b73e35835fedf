/*
 * Pairs a player name with a bundle snapshot of public data; the constructor stores both without
 * checks.
 */
namespace Talvitec.Meta.Engine.Core.Engine.Model
{
    public sealed class PlayerPublicProfile
    {
        public readonly string PlayerName;
        public readonly BundleSnapshot PlayerPublicData;

        public PlayerPublicProfile(string playerName, BundleSnapshot playerPublicData)
        {
            PlayerName = playerName;
            PlayerPublicData = playerPublicData;
        }
    }
}
