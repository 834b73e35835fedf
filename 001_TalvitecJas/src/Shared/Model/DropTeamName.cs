/*
 * Derives the team name used for a drop: a predefined team key with its "DropTeams/" prefix
 * stripped, or otherwise the player's own id string.
 */
using Talvitec.Jas.Meta.Model;

namespace Talvitec.Jas.Shared.Model
{
    public static class DropTeamName
    {
        private const string DropTeamPrefix = "DropTeams/";

        /// <summary>
        /// The faction on the right side is never read, so a player team is named by the player id
        /// alone.
        /// </summary>
        public static string GetDropTeamName(PlayerId playerId, Either<string, Faction> predefinedOrPlayerDropTeam)
        {
            if (predefinedOrPlayerDropTeam.TryGetLeft(out var predefinedTeamKey))
            {
                return NormalizeDropTeamName(predefinedTeamKey);
            }

            return playerId.Value;
        }

        public static string NormalizeDropTeamName(string dropTeamName)
        {
            // Example: "DropTeams/Alpha" becomes "Alpha", while "Alpha" is returned as is.
            if (dropTeamName.StartsWith(DropTeamPrefix))
            {
                return dropTeamName[DropTeamPrefix.Length..];
            }

            return dropTeamName;
        }
    }
}
