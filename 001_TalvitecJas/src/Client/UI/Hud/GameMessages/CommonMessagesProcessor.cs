/*
 * Keeps a rolling list of HUD messages that are published into a dictionary model under a
 * component id, capped at a set count. Add builds a per-message model with a "viewDescription"
 * text, stores it in the dictionary under a new numeric key, and appends a GameMessage at once, so
 * it is visible before Execute next runs. Execute, called once per update, first drops the oldest
 * entries above the cap, then drops any message whose Completed flag is set.
 */
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.ExtendedTypes;
namespace Talvitec.Jas.Client.UI.Hud.GameMessages
{
    public class CommonMessagesProcessor : IGameMessageProcessor
    {
        /// <summary>
        /// Cap on messages kept; with 3, a fourth Add leaves four shown until the next Execute
        /// trims back to three.
        /// </summary>
        private readonly int _maxMessagesCount;
        private readonly ModelComponentDictionaryComponentsContainer _messagesModel;
        private readonly List<GameMessage> _messages = new List<GameMessage>();
        /// <summary>
        /// Next message id; keys in the dictionary model are its decimal text, so "0", "1", and so
        /// on.
        /// </summary>
        private uint _counter;

        public CommonMessagesProcessor(string componentId, ModelsComponentContainer componentContainer, int maxMessagesCount)
        {
            _maxMessagesCount = maxMessagesCount;
            _messagesModel = componentContainer.RegistryComponent(componentId, new ModelComponentDictionaryComponentsContainer());
        }

        public void Add(string message, string view)
        {
            var messageModel = new ModelsComponentContainer();
            var viewModel = messageModel.RegistryComponent("viewDescription", new ModelComponentText());
            viewModel.Text.Value = view;
            
            var id = GetId();
            _messagesModel.Model.Add(id.ToString(), messageModel);
            var newMessage = new GameMessage(id, message, messageModel);
            _messages.Add(newMessage);
        }

        public void Execute()
        {
            // Oldest messages sit at index 0, so the front is trimmed: five messages with a cap of
            // 3 remove ids 0 and 1.
            while (_messages.Count > _maxMessagesCount)
            {
                var message = _messages[0];
                _messagesModel.Model.Remove(message.ID.ToString());
                _messages.RemoveAt(0);
            }
            
            // Walks backwards so RemoveAt(i) does not shift the entries still to be visited.
            for (int i = _messages.Count - 1; i >= 0; i--)
            {
                var message = _messages[i];
                if (message.Completed || i >= _maxMessagesCount)
                {
                    _messagesModel.Model.Remove(message.ID.ToString());
                    _messages.RemoveAt(i);
                }
            }
        }

        private uint GetId()
        {
            return _counter++;
        }
    }
}
