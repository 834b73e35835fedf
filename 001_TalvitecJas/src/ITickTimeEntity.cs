/*
 * Gives an entity a tick time component that holds a time and a duration.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Time;

public interface ITickTimeEntity
{
    TickTimeComponent tickTime { get; }
    bool hasTickTime { get; }

    void AddTickTime(float newTime, float newDuration);
    void ReplaceTickTime(float newTime, float newDuration);
    void RemoveTickTime();
}
