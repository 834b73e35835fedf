/*
 * Holds at most one top-priority message in a dictionary model, always under the key "0". Add
 * clears the model before doing anything else, so each call replaces the current message, and a
 * null or empty text just clears it. The text is passed through the injected localization manager
 * before display. Execute does nothing, and the message stays until the next Add.
 */
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.Localizations;
using UnityEngine;
using Zenject;
namespace Talvitec.Jas.Client.UI.Hud.GameMessages
{
    public class SuperImportantMessages : IGameMessageProcessor
    {
        private readonly ModelComponentDictionaryComponentsContainer _messagesModel;
        /// <summary>
        /// Set by field injection; Add dereferences it whenever the text is not empty.
        /// </summary>
        [Inject] private ILocalizationManager _localization;

        public SuperImportantMessages(string componentId, ModelsComponentContainer componentContainer)
        {
            _messagesModel = componentContainer.RegistryComponent(componentId, new ModelComponentDictionaryComponentsContainer());
        }

        public void Add(string messageText, string view)
        {
            _messagesModel.Model.Clear();
            if(string.IsNullOrEmpty(messageText))
                return;
            
            var messageContainer = new ModelsComponentContainer();
            var viewModel = messageContainer.RegistryComponent("viewDescription", new ModelComponentText());
            viewModel.Text.Value = view;
            // messageText is used as a localization key, and the translation is what gets shown.
            var newMessage = new GameMessage(0, _localization.GetTranslate(messageText), messageContainer);
            _messagesModel.Model.Add(0.ToString(), messageContainer);
        }

        public void Execute()
        {
        }
    }
}
