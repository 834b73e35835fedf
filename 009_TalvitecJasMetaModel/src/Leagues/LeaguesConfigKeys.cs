/*
 * Shared identifiers for the blueprint that holds the leagues config and for the bundle key its
 * DTO is stored under.
 */
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Leagues
{
    public static class LeaguesConfigKeys
    {
        public static readonly BlueprintId LeaguesBlueprintId = BlueprintId.ValueOf("leagues");
        public static readonly BundleKey   LeaguesData        = "data";
    }
}
