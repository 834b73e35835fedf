/*
 * Shows the version-screen dialog for as long as this object lives. The constructor creates it
 * through the GUI manager in cascade mode on the system UI layer, SetPlayerId forwards a player id
 * to it, and Dispose closes it. Dispose clears the controller, so a later SetPlayerId or a second
 * Dispose throws a null reference.
 */
using System;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.GUI;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.UI.ScreenVersion;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas
{
    public class DebugInfoManager : IDebugInfoManager, IDisposable
    {
        private GuiControllerVersionScreen _controller;

        public DebugInfoManager(IGuiManager guiManager)
        {
            var dialogOptions = new ShowDialogOptions(ShowDialogMode.Cascade, UILayers.System, false, false, false);
            _controller = guiManager.CreateDialog<GuiControllerVersionScreen, GuiComponentedView, ModelsComponentContainer>(
                GuiMap.VersionScreen,
                dialogOptions, "embeddedUiResourceContext");
        }

        public void SetPlayerId(PlayerId playerId)
        {
            _controller.SetPlayerId(playerId);
        }

        public void Dispose()
        {
            _controller.Close();
            _controller = null;
        }
    }
}
