/*
 * Sets a UI Graphic's alpha to onValue or offValue from a bool, keeping its original red, green
 * and blue.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Talvitec.Jas.Client.Core.Components
{
    public sealed class GuiViewComponentGraphicAlpha : GuiViewComponentBoolBase
    {
        [SerializeField]
        private Graphic graphic;

        [SerializeField]
        private float onValue;

        [SerializeField]
        private float offValue;
        
        private Color _originalColor;
        
        protected override void CustomInit()
        {
            // Captured before base.CustomInit, so the original color is already known by any
            // SetValue call that base init might make.
            _originalColor = graphic.color;
            base.CustomInit();
        }

        protected override void SetValue(bool value)
        {
            var useValue = value ? onValue : offValue;
            graphic.color = new Color(_originalColor.r, _originalColor.g, _originalColor.b, useValue);
        }
    }
}
