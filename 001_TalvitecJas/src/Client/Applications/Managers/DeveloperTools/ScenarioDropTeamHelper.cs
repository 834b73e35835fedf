/*
 * Builds a drop-team id by prefixing "scenario_" to the lowercased faction name.
 */
using Talvitec.Jas.Shared.Model;

namespace Talvitec.Jas.Client.Applications.Managers.DeveloperTools
{
	public static class ScenarioDropTeamHelper
	{
		public static string GetDropTeamForFaction(FactionType faction)
			=> $"scenario_{faction.ToString().ToLower()}";
	}
}
