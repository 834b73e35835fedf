/*
 * Writes each float passed to SetValue straight into the CanvasGroup's alpha, with no clamping or
 * easing here.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public sealed class GuiViewComponentCanvasGroupAlpha : GuiViewComponentSetFloatBase
    {
        [SerializeField]
        private CanvasGroup group;

        protected override void SetValue(float value)
        {
            group.alpha = value;
        }
    }
}
