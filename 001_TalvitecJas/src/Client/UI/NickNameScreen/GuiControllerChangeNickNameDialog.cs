/*
 * Drives a dialog for changing the player's nickname, made of a text input plus accept and dismiss
 * buttons. Text-change intents from the input are written into the input's Text through SetName,
 * so NickName reads the current value, and the two button clicks are re-raised as OnAccept and
 * OnCancel for the owning screen.
 */
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.UI.GuiSystem;

namespace Talvitec.Jas.Client.UI.NickNameScreen
{
    public class GuiControllerChangeNickNameDialog : GuiControllerShooterBase<ModelsComponentContainer>
    {
        private ModelTextInputComponent _nickInputComponent;

        public string NickName => _nickInputComponent.Text.Value;

        public GameEvent<GameEventArgs> OnAccept { get; } = new GameEvent<GameEventArgs>();
        public GameEvent<GameEventArgs> OnCancel { get; } = new GameEvent<GameEventArgs>();

        protected override void CustomInit()
        {
            base.CustomInit();
            _nickInputComponent = ViewModel.RegistryComponent<ModelTextInputComponent>("nameInput", new ModelTextInputComponent());
            // Routes the input's change intent through SetName, so typed and programmatic names
            // follow the same path.
            SubscribeAggregator.ListenEvent<GameEventSimpleArg<string>>(_nickInputComponent.IntentTextChange, IntentInputNick);
            var mainModelSet = CreateInnerController<GuiControllersComponentContainer, ModelsComponentContainer>(ViewModel);
            var dismissButtonController = mainModelSet.RegistryComponent<GuiComponentButton>("dismissButton", new GuiComponentButton());
            SubscribeAggregator.Redispatch(dismissButtonController.OnClick, OnCancel);
            var acceptButtonController = mainModelSet.RegistryComponent<GuiComponentButton>("acceptButton", new GuiComponentButton());
            SubscribeAggregator.Redispatch(acceptButtonController.OnClick, OnAccept);
        }

        private void IntentInputNick(object sender, GameEventSimpleArg<string> args)
        {
            SetName(args.Value);
        }

        /// <summary>
        /// Also callable from outside to prefill the field; the value set here is what NickName
        /// returns.
        /// </summary>
        public void SetName(string name)
        {
            _nickInputComponent.Text.Value = name;
        }
    }
}
