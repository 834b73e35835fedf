/*
 * Shows a pop-up with a title, a message and one action button. CustomInit registers the text and
 * button components on the view model. The texts are filled either as given, through SetInfo, or
 * from localization keys, through SetupWithLocalizationKey. The ShowPopup extension creates the
 * dialog through the GUI manager and fills it in one call.
 */
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.GUI;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Client.UI.GuiSystem;
using Zenject;

namespace Talvitec.Jas.Client.UI.LobbyMainScreen
{
    public sealed class GuiControllerPopUpDialog : GuiControllerShooterBase<ModelsComponentContainer>
    {
        [Inject] private ILocalizationManager _localizationManager;

        public GameEvent<GameEventArgs> OnActionButtonClicked { get; } = new GameEvent<GameEventArgs>();
        /// <summary>
        /// When true, a press of the action button closes the dialog. Set it to false when a
        /// handler of OnActionButtonClicked must decide when to close.
        /// </summary>
        public bool AutoClose { get; set; } = true;

        private ModelComponentText _titleComponent;
        private ModelComponentText _messageComponent;
        private ModelComponentText _buttonTextComponent;

        protected override void CustomInit()
        {
            base.CustomInit();
            _titleComponent = ViewModel.RegistryComponent("title", new ModelComponentText());
            _messageComponent = ViewModel.RegistryComponent("message", new ModelComponentText());
            _buttonTextComponent = ViewModel.RegistryComponent("buttonText", new ModelComponentText());
            var actionButtonComponent = ViewModel.RegistryComponent("actionButton", new ModelComponentClicked());
            // The same button event feeds two subscriptions: one forwards the press to outside
            // listeners, and the other runs HandleClick for the auto-close.
            SubscribeAggregator.Redispatch(actionButtonComponent.OnEvent, OnActionButtonClicked);
            SubscribeAggregator.ListenEvent<GameEventArgs>(actionButtonComponent.OnEvent, HandleClick);
        }

        private void HandleClick()
        {
            if (!AutoClose)
                return;
            
            Close();
        }

        public void SetInfo(string title, string message, string buttonText)
        {
            _titleComponent.Text.Value = title;
            _messageComponent.Text.Value = message;
            _buttonTextComponent.Text.Value = buttonText;
        }

        public void SetupWithLocalizationKey(string titleKey, string messageKey, string buttonTextKey)
        {
            _titleComponent.Text.Value = _localizationManager.GetTranslate(titleKey);
            _messageComponent.Text.Value = _localizationManager.GetTranslate(messageKey);
            _buttonTextComponent.Text.Value = _localizationManager.GetTranslate(buttonTextKey);
        }
    }

    public static class GuiControllerPopUpDialogCompanion
    {
        /// <summary>
        /// Title, message and button text are translated with the localization manager passed in,
        /// not with the dialog's injected one. The dialog is returned so the caller can subscribe
        /// to OnActionButtonClicked or turn off AutoClose.
        /// </summary>
        public static GuiControllerPopUpDialog ShowPopup(this IGuiManager guiManager, ILocalizationManager localization, string titleKey, string messageKey, string buttonTextKey)
        {
            var dialog = guiManager.CreateDialog<GuiControllerPopUpDialog, GuiComponentedView, ModelsComponentContainer>(GuiMap.PopUpDialog, ShowDialogOptions.DefaultDialogOption, "commonUiResourceContext");
            dialog.SetInfo(localization.GetTranslate(titleKey), localization.GetTranslate(messageKey), localization.GetTranslate(buttonTextKey));
            return dialog;
        }
    }
}
