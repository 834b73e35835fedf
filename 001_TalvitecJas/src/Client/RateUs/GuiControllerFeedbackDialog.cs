/*
 * Drives a feedback dialog with a submit button, a close button and a text input whose typed text
 * is mirrored into a display text model. Input intents update both models. A submit click raises
 * OnClickSubmit carrying the current input text.
 */
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.UI.GuiSystem;

namespace Talvitec.Jas.Client.RateUs
{
    public class GuiControllerFeedbackDialog : GuiControllerShooterBase<ModelsComponentContainer>
    {
        /// <summary>
        /// Raised on submit with the input model's current text, read at the moment of the click.
        /// </summary>
        public GameEvent<GameEventSimpleArg<string>> OnClickSubmit { get; } = new GameEvent<GameEventSimpleArg<string>>();

        private GuiComponentButton _buttonClose;
        private GuiComponentButton _buttonSubmit;

        private ModelTextInputComponent _feedbackModel;
        private ModelComponentText _feedbackText;

        protected override void CustomInit()
        {
            base.CustomInit();

            // The buttons register on an inner controller container over the same ViewModel, while
            // the two text models register directly on ViewModel.
            var components = CreateInnerController<GuiControllersComponentContainer, ModelsComponentContainer>(ViewModel);
            _buttonSubmit = components.RegistryComponent<GuiComponentButton>("buttonSubmit", new GuiComponentButton());
            _buttonClose = components.RegistryComponent<GuiComponentButton>("buttonClose", new GuiComponentButton());
            _feedbackModel = ViewModel.RegistryComponent<ModelTextInputComponent>("feedbackInput", new ModelTextInputComponent());
            _feedbackText = ViewModel.RegistryComponent<ModelComponentText>("feedbackText", new ModelComponentText());

            SubscribeAggregator.Redispatch(_buttonClose.OnClick, OnCloseClick);
            SubscribeAggregator.ListenEvent(_buttonSubmit.OnClick, HandleSendFeedback);
            SubscribeAggregator.ListenEvent(_feedbackModel.IntentTextChange, HandleInputFeedback);
        }

        private void HandleSendFeedback(object sender, GameEventArgs args)
        {
            OnClickSubmit.Dispatch(this, new GameEventSimpleArg<string>(_feedbackModel.Text.Value));
        }
        
        private void HandleInputFeedback(object sender, GameEventSimpleArg<string> args)
        {
            // The input model's text is written from the intent here, so submit sends whatever the
            // last intent carried; the display text receives the same value.
            _feedbackModel.Text.Value = args.Value;
            _feedbackText.Text.Value = args.Value;
        }
    }
}
