/*
 * Collects messages with their view names through Add; Execute handles them.
 */
namespace Talvitec.Jas.Client.UI.Hud.GameMessages
{
    public interface IGameMessageProcessor
    {
        void Add(string message, string view);
        void Execute();
    }
}
