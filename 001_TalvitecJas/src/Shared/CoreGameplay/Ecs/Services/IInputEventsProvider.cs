namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Services
{
    /// <summary>
    /// A source of player input (HUD, cheats view, spawn screen) that writes what it gathered since
    /// the last poll into the input context as input entities.
    /// </summary>
    public interface IInputEventsProvider
    {
        void PollEventsTo(InputContext context);
    }
}
