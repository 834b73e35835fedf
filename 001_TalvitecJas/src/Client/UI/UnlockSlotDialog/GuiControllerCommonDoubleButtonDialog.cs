/*
 * Wires the dialog's three view buttons to its public events, and does nothing more.
 */
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.UI.LobbyMainScreen;
using Talvitec.Jas.Meta.Model;

namespace Talvitec.Jas.Client.UI.UnlockSlotDialog
{
    /// <summary>
    /// Generic dialog with two action buttons and a close. Its texts are the view's own localized
    /// labels; the caller listens to the three events.
    /// </summary>
    public class GuiControllerCommonDoubleButtonDialog : GuiControllerShooterBase<ModelsComponentContainer>
    {
        public GameEvent<GameEventArgs> OnClickButton1 { get; } = new GameEvent<GameEventArgs>();
        public GameEvent<GameEventArgs> OnClickButton2 { get; } = new GameEvent<GameEventArgs>();
        public GameEvent<GameEventArgs> OnClickCancel { get; } = new GameEvent<GameEventArgs>();

        protected override void CustomInit()
        {
            base.CustomInit();

            // The two action buttons are registered through an inner component-provider controller
            // as GuiComponentButton and expose OnClick. The cancel button is fetched from
            // ViewModel as a ModelComponentClicked and exposes OnEvent.
            var componentProvider = CreateInnerController<GuiControllersComponentContainer, ModelsComponentContainer>(ViewModel);

            var button1 = componentProvider.RegistryComponent("button1", new GuiComponentButton());
            var button2 = componentProvider.RegistryComponent("button2", new GuiComponentButton());
            var buttonCloseDialog = ViewModel.Registry<ModelComponentClicked>("buttonCancel");

            // All three forwards go through the base class's SubscribeAggregator, whose lifetime
            // is managed there.
            SubscribeAggregator.Redispatch(buttonCloseDialog.OnEvent, OnClickCancel);
            SubscribeAggregator.Redispatch(button1.OnClick, OnClickButton1);
            SubscribeAggregator.Redispatch(button2.OnClick, OnClickButton2);
        }
    }
}
