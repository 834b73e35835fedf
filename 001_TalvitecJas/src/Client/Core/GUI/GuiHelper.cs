/*
 * Closes a dialog if present and nulls the caller's variable through ref, so repeated calls do
 * nothing.
 */
using Talvitec.Jas.Client.Core.GUI.Interfaces;

namespace Talvitec.Jas.Client.Core.GUI
{
    public static class GuiHelper
    {
        public static void CloseDialog<TDialog>(ref TDialog dialog) where TDialog : class, IGuiViewController
        {
            if (dialog == null)
                return;

            dialog.Close();
            dialog = null;
        }
    }
}
