/*
 * A dialog whose only control is a close button; CustomInit registers that button and forwards its
 * clicks to the base controller's OnCloseClick event.
 */
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.UI.GuiSystem;

namespace Talvitec.Jas.Client.UI.ScreenSettings
{
    public class GuiControllerControlDialog : GuiControllerShooterBase<ModelsComponentContainer>
    {
        protected override void CustomInit()
        {
            base.CustomInit();
            var closeButtonModelComponent = ViewModel.RegistryComponent<ModelComponentClicked>("closeButton", new ModelComponentClicked());

            SubscribeAggregator.Redispatch(closeButtonModelComponent.OnEvent, OnCloseClick);
        }
    }
}
