/*
 * Coroutine extensions that show a popup with the shared error options and wait for the user. Each
 * creates the dialog in the commonUiResourceContext and subscribes a local handler that sets a
 * flag. It then yields null every frame until the flag is set, invokes onClose, removes the
 * handler and closes the dialog. Both must be driven as coroutines, and stopping one early leaves
 * its subscription and dialog in place.
 */
using System;
using System.Collections;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.GUI;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.UI.DisconnectDialog;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.UI.LobbyMainScreen;

namespace Talvitec.Jas.Client.UI
{
    public static class GuiManagerErrorDialogExtensions
    {
        /// <summary>
        /// Used by both dialogs: Cascade mode on the Error UI layer, with the remaining flags
        /// passed as given.
        /// </summary>
        public static readonly ShowDialogOptions ErrorDialogOptions = new ShowDialogOptions(ShowDialogMode.Cascade, UILayers.Error, true, false, false);

        public static IEnumerator ShowErrorDialog(
            this IGuiManager guiManager, string titleKey = "error_dialog_title", string messageKey = "error_dialog_description",
            string buttonKey = "error_dialog_accept", Action onClose = null)
        {
            var actionButtonClicked = false;
            var dialog = guiManager.CreateDialog<GuiControllerPopUpDialog, GuiComponentedView, ModelsComponentContainer>(GuiMap.PopUpDialog, ErrorDialogOptions, "commonUiResourceContext");
            // Title, message and button are passed as localization keys, not as display text.
            dialog.SetupWithLocalizationKey(titleKey, messageKey, buttonKey);

            void OnActionButtonClicked(object o, GameEventArgs gameEventArgs) { actionButtonClicked = true; }

            dialog.OnActionButtonClicked.AddSubscription(OnActionButtonClicked);
            while (!actionButtonClicked)
            {
                yield return null;
            }

            // onClose runs before the handler is removed and the dialog closed.
            onClose?.Invoke();
            dialog.OnActionButtonClicked.RemoveSubscription(OnActionButtonClicked);
            dialog.Close();
        }
        
        public static IEnumerator ShowDisconnectDialog(
            this IGuiManager guiManager, Action onClose = null)
        {
            var actionButtonClicked = false;
            var dialog = guiManager.CreateDialog<GuiControllerDisconnectDialog, GuiComponentedView, ModelsComponentContainer>(GuiMap.MetaDisconnectDialog, ErrorDialogOptions, "commonUiResourceContext");
            // Called before the click handler is subscribed and the wait begins.
            dialog.AllowClick();

            void OnClick(object o, GameEventArgs gameEventArgs) { actionButtonClicked = true; }

            dialog.OnClick.AddSubscription(OnClick);
            while (!actionButtonClicked)
            {
                yield return null;
            }

            // Same order as in ShowErrorDialog: the callback first, then unsubscribe, then close.
            onClose?.Invoke();
            dialog.OnClick.RemoveSubscription(OnClick);
            dialog.Close();
        }
    }
}
