/*
 * Shows queued messages one at a time under the "importantMessages" dictionary model. Add only
 * queues a message; Execute moves the head of the queue into the model when nothing is showing,
 * then removes it once its Completed flag is set. A message is removed in one call, and the next
 * one goes up only on the following call.
 */
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.Components;
namespace Talvitec.Jas.Client.UI.Hud.GameMessages
{
    public class ImportantMessagesProcessor : IGameMessageProcessor
    {
        private readonly Queue<GameMessage> _messages = new Queue<GameMessage>();
        private readonly ModelComponentDictionaryComponentsContainer _messagesModel;
        /// <summary>
        /// Message now in the dictionary model; null means none is showing and the queue head may
        /// go up.
        /// </summary>
        private GameMessage _processingMessage;
        private uint _counter;

        public ImportantMessagesProcessor(ModelsComponentContainer componentContainer)
        {
            _messagesModel = componentContainer.RegistryComponent("importantMessages", new ModelComponentDictionaryComponentsContainer());
        }

        public void Add(string message, string view)
        {
            var messageModel = new ModelsComponentContainer();
            var viewModel = messageModel.RegistryComponent("viewDescription", new ModelComponentText());
            viewModel.Text.Value = view;
            var newMessage = new GameMessage(GetId(), message, messageModel);
            _messages.Enqueue(newMessage);
        }

        public void Execute()
        {
            if (_processingMessage == null)
            {
                if (_messages.Count == 0) return;
                _processingMessage = _messages.Dequeue();
                _messagesModel.Model.Add(_processingMessage.ID.ToString(), _processingMessage.ComponentContainer);
            }

            // Checked on the same call that showed the message, so a message already marked
            // complete is shown and removed within one Execute.
            if (_processingMessage.Completed)
            {
                _messagesModel.Model.Remove(_processingMessage.ID.ToString());
                _processingMessage = null;
            }
        }

        private uint GetId()
        {
            return _counter++;
        }
    }
}
