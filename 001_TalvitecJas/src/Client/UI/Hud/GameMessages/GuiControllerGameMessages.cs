/*
 * Builds the four HUD message channels over one shared model container and ticks them together.
 * Each processor registers its own dictionary model in that container: "superImportantMessages",
 * "importantMessages", "commonMessages" capped at 3, and "killingMessages" capped at 1. Execute
 * advances the channels in a fixed order, once per call.
 */
using Talvitec.Jas.Client.Core.Components;
using UnityEngine;
namespace Talvitec.Jas.Client.UI.Hud.GameMessages
{
    public class GuiControllerGameMessages
    {
        public IGameMessageProcessor SuperImportantMessages { get; }
        public IGameMessageProcessor ImportantMessages { get; }
        public IGameMessageProcessor NotImportantMessages { get; }
        public IGameMessageProcessor KillingMessages { get; }

        public GuiControllerGameMessages(ModelsComponentContainer componentContainer, IDependencyInjector guiFactory)
        {
            SuperImportantMessages = new SuperImportantMessages("superImportantMessages", componentContainer);
            // SuperImportantMessages gets its localization manager through field injection and
            // uses it in Add, so this call must happen before any message reaches that channel.
            guiFactory.Inject(SuperImportantMessages);
            ImportantMessages = new ImportantMessagesProcessor(componentContainer);
            NotImportantMessages = new CommonMessagesProcessor("commonMessages", componentContainer, 3);
            KillingMessages = new CommonMessagesProcessor("killingMessages", componentContainer, 1);
        }

        public void Execute()
        {
            SuperImportantMessages.Execute();
            ImportantMessages.Execute();
            NotImportantMessages.Execute();
            KillingMessages.Execute();
        }
    }
}
