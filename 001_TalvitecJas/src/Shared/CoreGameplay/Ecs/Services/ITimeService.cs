namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Services
{
    /// <summary>
    /// The simulation clock systems read: the current frame, the last frame's length and the time
    /// since the game started (seconds); the game loop moves it on once per frame.
    /// </summary>
    public interface ITimeService
    {
        uint CurrentFrame { get; }
        float TimeSinceLastFrameSeconds { get; }
        float TimeSinceStart { get; }

        void Update(uint currentFrame, float timeSinceLastFrameSeconds, float timeSinceStartSeconds);
    }
}
