/*
 * Controls a blocking pop-up with a translated title, a translated action-button label and a
 * numbered list of translated messages. CustomInit resets the message counter, binds the
 * view-model parts and re-raises action-button clicks as OnActionButtonClicked; messages are then
 * appended one at a time with AddMessage.
 */
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.UI.GuiSystem;

namespace Talvitec.Jas.Client.UI.PopUps
{
    public sealed class GuiControllerBlockPopUp : GuiControllerShooterBase<ModelsComponentContainer>
    {
        private ModelComponentText _titleComponent;
        private ModelComponentText _buttonTextComponent;
        private ModelComponentDictionaryComponentsContainer _messages;
        private int _nextMessageIndex;
        public GameEvent<GameEventArgs> OnActionButtonClicked { get; } = new GameEvent<GameEventArgs>();

        protected override void CustomInit()
        {
            base.CustomInit();
            _nextMessageIndex = 0;
            _titleComponent = ViewModel.Text("title");
            _buttonTextComponent = ViewModel.Text("buttonText");
            _messages = ViewModel.Registry<ModelComponentDictionaryComponentsContainer>("messages");

            var innerControllers = CreateInnerController<GuiControllersComponentContainer, ModelsComponentContainer>(ViewModel);

            var actionButtonController = innerControllers.RegistryComponent<GuiComponentButton>("actionButton", new GuiComponentButton());
            
            SubscribeAggregator.Redispatch<GameEventArgs>(actionButtonController.OnClick, OnActionButtonClicked);

        }

        public void SetupWithLocalizationKey(string titleKey, string buttonTextKey)
        {
            _titleComponent.Text.Value = localization.GetTranslate(titleKey);
            _buttonTextComponent.Text.Value = localization.GetTranslate(buttonTextKey);
        }
        public void AddMessage(string localizationKey)
        {
            var message = new ModelsComponentContainer();
            // The shown number is one-based with at least two digits: the first message (counter
            // 0) shows "01", the tenth shows "10".
            message.Text("index").Text.Value = (_nextMessageIndex + 1).ToString("00");
            message.Text("text").Text.Value = localization.GetTranslate(localizationKey);
            // The zero-based counter is the dictionary key, giving keys "0", "1" and so on in
            // insertion order; only this method advances it.
            _messages.Model.Add(_nextMessageIndex.ToString(), message);
            _nextMessageIndex++;
        }
    }
}
