/*
 * Bundles the description, controller, view and show options of one opened dialog behind get-only
 * properties. The history model finds, compares and removes these entries by reference, because
 * this class does not override equality.
 */
using Talvitec.Jas.Client.Core.GUI.Interfaces;

namespace Talvitec.Jas.Client.Core.GUI.System
{
    public class DialogHistoryContainer
    {
        public DialogHistoryContainer(ViewDescription viewDescription,IGuiViewController controller, IGuiView view, ShowDialogOptions showOptions)
        {
            Controller = controller;
            View = view;
            ShowOptions = showOptions;
            ViewDescription = viewDescription;
        }

        public ViewDescription ViewDescription { get; }
        public IGuiView View { get; }
        public IGuiViewController Controller { get; }
        public ShowDialogOptions ShowOptions { get; }
    }
}
