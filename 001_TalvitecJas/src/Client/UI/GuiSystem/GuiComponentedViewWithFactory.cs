/*
 * A componented view that registers an inner view from a serialized factory before the base
 * initializes the component container.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.UI.GuiSystem
{
    public class GuiComponentedViewWithFactory : GuiComponentedView
    {
        [SerializeField] private ViewFactoryForComponents _viewFactory;

        protected override void CustomInit()
        {
            AddInnerView(_viewFactory, new GuiModelShooterBase());
            base.CustomInit();
        }
    }
}
