/*
 * Builds a multi-line text block that holds the player's id and name, the current environment from
 * game settings, and the build version and commit string. Each item is written as one "Label:
 * value" line. The StringBuilder is returned rather than a string, so callers can append more
 * lines.
 */
using System.Text;
using Talvitec.Jas.Client.CoreGameplay;
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Client.Tools;
using Talvitec.Jas.Meta.Model;

namespace Talvitec.Jas.Client.SceneManagement
{
    public static class PlayerInfoUtils
    {
        public static StringBuilder FillPlayerInfo(JasPlayer playerState)
        {
            IGameSettings gameSettings = GameSettings.Instance;
            var buildInfo = InGameBuildInfo.Instance;
            var infoBuilder = new StringBuilder();
            infoBuilder
                .Append("PlayerId: ").AppendLine(playerState.Id.Value)
                .Append("PlayerName: ").AppendLine(playerState.Name)
                .Append("Environment: ").AppendLine(gameSettings.GetCurrentEnvironment().environment.ToString())
                .Append("BuildInfo: ").AppendLine(buildInfo.VersionBuildCommitInfo());
            return infoBuilder;
        }
    }
}
