/*
 * Gives an entity a system time component that holds a frame number, a total time and a delta
 * time.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Main;

public interface ISystemTimeEntity
{
    SystemTimeComponent systemTime { get; }
    bool hasSystemTime { get; }

    void AddSystemTime(uint newFrame, float newTotal, float newDelta);
    void ReplaceSystemTime(uint newFrame, float newTotal, float newDelta);
    void RemoveSystemTime();
}
