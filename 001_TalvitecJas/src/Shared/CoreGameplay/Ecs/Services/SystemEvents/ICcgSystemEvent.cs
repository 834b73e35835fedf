namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Services.SystemEvents
{
    /// <summary>
    /// An event from outside the simulation (connection changes, network messages) that the game
    /// handles at the start of a frame. It dispatches itself to the matching Visit, then may give
    /// back what it holds through Recycle.
    /// </summary>
    public interface ICcgSystemEvent
    {
        void Accept(ICcgSystemEventVisitor visitor);

        void Recycle();
    }
}
