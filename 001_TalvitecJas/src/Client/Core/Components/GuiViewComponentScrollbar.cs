/*
 * Shows the model's float as the size of the Scrollbar on this GameObject, through the base
 * class's SetValue calls.
 */
using Talvitec.Jas.Client.Core.CoroutineSystem;
using UnityEngine;
using UnityEngine.UI;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewComponentScrollbar : GuiViewComponentSetFloatBase
    {
        private Scrollbar _scrollbar;

        protected override void SetValue(float value)
        {
            // Looked up on the first call and cached afterwards.
            if (_scrollbar == null)
            {
                _scrollbar = GetComponent<Scrollbar>();
            }
            _scrollbar.size = value;
        }
    }
}
