/*
 * Holds the frame clock for systems to read. Update overwrites the frame number, the last frame's
 * duration and the seconds since start in one call, and the private setters leave Update as the
 * only writer.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Services
{
    public class TimeService : ITimeService
    {
        public uint CurrentFrame { get; private set; }
        public float TimeSinceLastFrameSeconds { get; private set; }
        public float TimeSinceStart { get; private set; }

        public void Update(uint currentFrame, float timeSinceLastFrameSeconds, float timeSinceStartSeconds) {
            CurrentFrame = currentFrame;
            TimeSinceLastFrameSeconds = timeSinceLastFrameSeconds;
            TimeSinceStart = timeSinceStartSeconds;
        }
    }
}
