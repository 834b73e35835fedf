/*
 * Shows build information in the "version" text component and can extend it with a player id.
 * CustomInit must run before SetPlayerId, because SetPlayerId writes to the component that
 * CustomInit registers.
 */
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Tools;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Client.UI.ScreenVersion
{
    public class GuiControllerVersionScreen : GuiControllerShooterBase<ModelsComponentContainer>
    {
        private ModelComponentText _versionInfoText;

        protected override void CustomInit()
        {
            base.CustomInit();
            _versionInfoText = ViewModel.RegistryComponent("version", new ModelComponentText());
            _versionInfoText.Text.Value = GetBuildInfo();
        }

        public void SetPlayerId(PlayerId playerId)
        {
            // Rebuilds the text from the build info on every call instead of appending to the
            // current text, so repeated calls never stack ids; a player id value of 42 gives the
            // build info followed by " | 42".
            _versionInfoText.Text.Value = $"{GetBuildInfo()} | {playerId.Value}";
        }

        private static string GetBuildInfo()
        {
            var buildInfo = InGameBuildInfo.Instance;
            if (buildInfo != null)
            {
                return buildInfo.VersionBuildCommitInfo();
            }
            return "Failed to load InGameBuildInfo asset";
        }
    }
}
