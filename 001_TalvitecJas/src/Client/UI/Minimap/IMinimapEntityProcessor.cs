/*
 * Minimap processing for entities, with an Execute step and an Exit step.
 */
namespace Talvitec.Jas.Client.UI.Minimap
{
    public interface IMinimapEntityProcessor
    {
        void Execute();
        void Exit();
    }
}
