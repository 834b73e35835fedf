/*
 * Coroutine extension that opens the destroy-item confirmation popup, polls each frame until Back
 * or Destroy is clicked, then reports the choice, unsubscribes both handlers and closes the
 * dialog. It only progresses when driven as a coroutine.
 */
using System;
using System.Collections;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.Subscriptions;
using Talvitec.Jas.Client.SceneManagement;

namespace Talvitec.Jas.Client.UI
{
    public static class GuiManagerDestroyItemConfirmationExtensions
    {
        public static IEnumerator ShowDestroyItemConfirmationDialog(this IGuiManager guiManager, Action<bool> onClose = null)
        {
            var closeRequested = false;
            var destroyRequested = false;
            var dialog = GuiManagerCompanion.CreateDialog<GuiControllerDestroyItemConfirmationPopUp>(guiManager, GuiMap.DestroyItemConfirmationPopUp);

            void OnBackClick(object o, GameEventArgs gameEventArgs) { closeRequested = true; }
            void OnDestroyClick(object o, GameEventArgs gameEventArgs) { destroyRequested = true; }
            
            // Обработка нажатия кнопки "Назад"
            dialog.OnBackClick.AddSubscription(OnBackClick);
            
            // Обработка нажатия кнопки "Удалить"
            dialog.OnDestroyClick.AddSubscription(OnDestroyClick);
            
            // If both buttons fire before the next check, destroyRequested still reaches onClose
            // as true.
            while (!(closeRequested || destroyRequested))
            {
                yield return null;
            }
            
            // onClose gets true only for Destroy, and runs while the dialog is still open.
            onClose?.Invoke(destroyRequested);
            dialog.OnBackClick.RemoveSubscription(OnBackClick);
            dialog.OnDestroyClick.RemoveSubscription(OnDestroyClick);
            dialog.Close();
        }
    }
}
