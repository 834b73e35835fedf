/*
 * Turns the CanvasGroup's interactable flag on or off from the boolean model value, after the base
 * class applies any inversion.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public sealed class GuiViewComponentCanvasGroupInteraction : GuiViewComponentBoolBase
    {
        [SerializeField]
        private CanvasGroup _group;

        protected override void SetValue(bool value)
        {
            _group.interactable = value;
        }
    }
}
