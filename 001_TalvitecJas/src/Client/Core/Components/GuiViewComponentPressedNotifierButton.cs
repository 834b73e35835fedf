/*
 * Points the pressed-notifier base at a Button's GameObject, so pointer down and pointer up on the
 * button drive the model's bool.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewComponentPressedNotifierButton : GuiViewComponentPressedNotifierBase
    {
        [SerializeField]
        private Button button;

        protected override GameObject ButtonObject => button.gameObject;
    }
}
