/*
 * Its Execute step takes the game messages screen controller it works on.
 */
using Talvitec.Jas.Client.UI.Hud;

namespace Talvitec.Jas.Client.Features.Hud.GameMessage
{
    public interface IGameMessageEventTracker
    {
        void Execute(GuiControllerGameMessagesScreen messagesScreen);
    }
}
