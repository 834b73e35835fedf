/*
 * Supplies the pressed-notifier base with a GameObject that is assigned directly in the inspector.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewComponentPressedNotifier : GuiViewComponentPressedNotifierBase
    {
        [SerializeField]
        private GameObject buttonObject;

        protected override GameObject ButtonObject => buttonObject;
    }
}
