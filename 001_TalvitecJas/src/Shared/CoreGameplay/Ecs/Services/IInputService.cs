namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Services
{
    /// <summary>
    /// A source of player input (keyboard, touch HUD, ...) that the input manager runs every
    /// frame, after it has created the frame's input entity.
    /// </summary>
    public interface IInputService
    {
        /// <summary>
        /// Writes this source's part of the frame's input into the input entity.
        /// </summary>
        void Execute();

        void Cleanup();
    }
}
